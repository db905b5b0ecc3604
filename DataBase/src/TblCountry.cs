/*
 * Manages the TblCountry list of country names and keeps it consistent with TblAddress, whose
 * Country column holds the name as text rather than an ID. Insert and Update first call
 * CheckExistCountry, which loads every name and compares it with exact, case-sensitive equality,
 * so a name already present is refused. Delete first calls InUsed, which looks for addresses
 * carrying the name, and refuses to remove a country that is still in use. Each command opens the
 * connection only for its own statement and closes it afterwards. The sorted listings depend on a
 * MYSEQUENCE collation being registered on the connection.
 */
using System;
using System.Data.SQLite;
using System.Data;


namespace DataBase
{
    public class TblCountry : TblTable1
    {
        public TblCountry(SQLiteConnection c1)
        {
            // Closing here means every method starts from a closed connection, which the
            // unconditional Open calls in Insert, Update and Delete need.
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
            // The single editable column, held in the inherited fields array.
            this.fields = new string[] { "Name" };
            key = "CountryID";
            tablename = "TblCountry";

        }

        public override bool Reference(long key)
        {

            // The join is on the country name, so the result is true when at least one address row
            // stores this country's name in its Country column; the key is joined into the SQL as
            // a number.
            string query = "SELECT * FROM TblCountry INNER JOIN TblAddress ON TblCountry.Name = TblAddress.Country " +
            "WHERE TblCountry.CountryID =" + key;

            // Opens only if the connection is closed, and both branches below close it, so it
            // always ends closed.
            if (this.conection.State == ConnectionState.Closed)
                this.conection.Open();

            SQLiteCommand comm = new SQLiteCommand(query);
            comm.Connection = this.conection;
            SQLiteDataReader a = comm.ExecuteReader();

            if (a.HasRows)
            {
                a.Close();
                this.conection.Close();
                return true;
            }

            a.Close();
            this.conection.Close();

            return false;
        }

        /// <summary>
        /// Insert a new country into database
        /// checks if it alredy exist, not Duplicates
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        /// 
        public override long Insert(string name)
        {
            // Names are compared exactly: with Spain stored, Spain is refused and 0 is returned,
            // while spain is inserted as a new row.
            if (!(CheckExistCountry(name)))
            {
                conection.Open();
                SQLiteCommand comm = new SQLiteCommand("INSERT INTO TblCountry (Name) " +
                "VALUES (@name)", conection);
                comm.Parameters.AddWithValue("@name", name);
                comm.ExecuteScalar();
                this.conection.Close();
                // The new row's value comes from the inherited Identity(), called after the close.
                return this.Identity();
            }
            else
            {
                // A return of 0 tells the caller the name was a refused duplicate.
                return 0;
            }
        }

        /// <summary>
        /// Update a existing country in database
        /// checks if alredy exist, not Duplicates
        /// </summary>
        /// <param name="name"></param>
        /// <param name="countryID"></param>
        /// <returns></returns>

        public bool Update(string name, long countryID)
        {
            // Any existing row with this name blocks the update, including the row being edited,
            // so renaming a country to its current name returns false.
            if (!(CheckExistCountry(name)))
            {
                conection.Open();
                SQLiteCommand comm = new SQLiteCommand("UPDATE TblCountry SET Name = @name" +
                " WHERE CountryID = " + countryID, conection);
                comm.Parameters.AddWithValue("@name", name);
                comm.ExecuteScalar();
                this.conection.Close();
                return true;
            }

            this.conection.Close();
            return false;
        }

        /// <summary>
        /// Selects all countries sorted by name
        /// </summary>
        /// <returns></returns>

        public override DataTable SelectEdit()
        {
            // MYSEQUENCE is a custom collation; SQLite rejects the query if none is registered
            // under that name on the connection.
            string query = "SELECT * FROM TblCountry ORDER by Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);

            DataTable dt = new DataTable();
            ad.Fill(dt);

            return dt;
        }
        /// <summary>
        /// Selects all countries sorted by name into a data set
        /// </summary>
        /// <returns></returns>

        public DataSet SortedSelectEdit()
        {
            string query1 = "SELECT * FROM TblCountry order by Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter ad = new SQLiteDataAdapter(query1, conection);

            DataSet ds = new DataSet();

            ad.Fill(ds);
            // Renaming the filled table lets callers find it in the DataSet as TblCountry instead
            // of under the adapter's default name.
            ds.Tables[0].TableName = "TblCountry";

            return ds;
        }

        public override bool Delete(string country)
        {
            if (this.InUsed(country))  //If the country is used by some address, cannot eliminate it.
            {
                return false;
            }
            else
            {
                // Deletes by name, so every row with this exact name is removed; an exception
                // closes the connection and reports false instead of propagating.
                string query = "DELETE FROM TblCountry WHERE name=@name";

                try
                {
                    this.conection.Open();
                    SQLiteCommand comm = new SQLiteCommand(query, conection);
                    comm.Parameters.AddWithValue("@name", country);
                    comm.ExecuteNonQuery();
                    this.conection.Close();
                    return true;
                }
                catch (Exception)
                {
                    this.conection.Close();
                    return false;
                }
            }
        }

        /// <summary>
        /// Reads all names and compares them in C#, so the test is case-sensitive and ignores the
        /// collation used for sorting; an empty table gives false.
        /// </summary>
        public bool CheckExistCountry(string name)
        {
            //Check if country alredy exist , no dupl. insert

            string query = "SELECT name FROM TblCountry";

            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);
            DataTable dt = new DataTable();
            ad.Fill(dt);

            string countryname = "";

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                countryname = dt.Rows[i][0].ToString();
                if (name == countryname) { return true; }
            }

            return false;

        }

        public bool InUsed(string country)
        {
            //Check if country is used in database. If is used, doesn't eliminate it ( principal key table with other tables)

            string query = "SELECT Address FROM TblAddress WHERE Country =@country";

            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);
            ad.SelectCommand.Parameters.AddWithValue("@country", country);
            DataTable dt = new DataTable();
            ad.Fill(dt);

            // A single address with this country in its Country column is enough to mark the
            // country as in use.
            if (dt.Rows.Count > 0)
            {
                return true;

            }
            else
                return false;

        }

    }
}
