/*
 * Manages supplier types in TblSupType on top of TblTable1; the constructor sets the base's
 * connection, field list, key and table name. Insert rejects exact duplicates through isExisted,
 * and Update rejects case-insensitive duplicates among the other rows through CheckExistSupType.
 * Delete removes a type only when the base class agrees and no TblSupplierType row still uses its
 * TypeID. GetSupTypeIdByName is static, works on whatever connection is passed in, and maps a name
 * back to its TypeID. Methods that open a connection close it again on their normal path.
 */
using System;
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblSupType: TblTable1
    {
        public TblSupType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
            fields = new string[1] { "Name" };
            key = "TypeID";
            tablename = "TblSupType";
        }
        public override bool Reference(long key)
        {
            // A type counts as referenced when some TblSupplierType row has this TypeID.
            string query = "SELECT TypeID FROM TblSupplierType WHERE (TypeID = " + key + ")";
            return TblSuperTable.HasInfo(query, conection);
        }
        public override long Insert(string name)
        {
            // The duplicate test here is exact and case-sensitive, unlike Update, which ignores
            // case.
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand com = new SQLiteCommand("INSERT INTO TblSupType (Name) VALUES (@name)", conection);
                com.Parameters.AddWithValue("@name", name);
                com.ExecuteScalar();
                conection.Close();
                return Identity();
            }

            // 0 means the name is already present and no row was added. Otherwise the result is
            // whatever Identity() returns.
            return 0;
        }
        public bool Update(string name, long typeid)
        {
            // The row being renamed is skipped, so keeping a name or changing only its case is
            // allowed as long as no other row holds it.
            if (!CheckExistSupType(name, typeid))
            {
                conection.Open();
                SQLiteCommand com = new SQLiteCommand("UPDATE TblSupType SET Name = @name WHERE TypeID = " + typeid, conection);
                com.Parameters.AddWithValue("@name", name);
                com.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;

        }
        /// <summary>
        /// Returns the TypeID and Name columns as a table named "TblSupType", sorted with the
        /// MYSEQUENCE collation.
        /// </summary>
        public override DataTable SelectEdit()
        {
            string query = "SELECT TypeID, Name FROM TblSupType ORDER BY Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter sda = new SQLiteDataAdapter(query, conection);
            DataSet ds = new DataSet();
            sda.Fill(ds);
            ds.Tables[0].TableName = "TblSupType";
            return ds.Tables[0];
        }
        public DataSet SortedSelectEdit()
        {
            string query = "SELECT * FROM TblSupType ORDER BY Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter sda = new SQLiteDataAdapter(query, conection);
            DataSet ds = new DataSet();
            sda.Fill(ds);
            ds.Tables[0].TableName = "TblSupType";
            return ds;

        }
        public override bool Delete(long key)
        {
            // Deletion goes ahead only when the base Delete returns true and Reference finds no
            // TblSupplierType row for the key. If either check fails, the result is false and
            // nothing is deleted here.
            if (base.Delete(key))
            {
                if (!Reference(key))
                {
                    try
                    {
                        string query = "DELETE FROM TblSupType WHERE TypeID = " + key;
                        // The command is built without a connection and gets one after Open. A
                        // failure in Open is therefore caught below as well.
                        SQLiteCommand com1 = new SQLiteCommand(query);
                        conection.Open();
                        com1.Connection = conection;
                        com1.ExecuteNonQuery();
                        conection.Close();
                        return true;
                    }
                    catch (Exception e)
                    {
                        // A failed open or DELETE closes the connection and reports false instead
                        // of throwing.
                        conection.Close();
                        return false;
                    }
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Both sides are lowercased, so a name that differs only in case counts as taken.
        /// </summary>
        public bool CheckExistSupType(string name, long typeid)
        {
            // Rows with this TypeID are left out, so a type is never compared with its own name.
            string query = "SELECT * FROM TblSupType WHERE TypeID != " + typeid+" ORDER BY Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adap = new SQLiteDataAdapter(query, conection);
            DataTable dt = new DataTable();
            adap.Fill(dt);

            string exist = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Column 1 of SELECT * is read as the name. This depends on Name being the table's
                // second column.
                exist = dt.Rows[i][1].ToString().ToLower();
                if (exist == name.ToLower())
                    return true;
            }


            return false;


        }
        /// <summary>
        /// Looks up a type by exact name on the connection passed in. Returns column 0 of the first
        /// matching row parsed as a long. Returns 0 when no row matches or anything throws, and the
        /// connection is closed in each case.
        /// </summary>
        public static long GetSupTypeIdByName(string name, SQLiteConnection connection)
        {
            try
            {
                connection.Open();
                string query = "SELECT * FROM TblSupType WHERE Name=@name";
                SQLiteCommand command = new SQLiteCommand(query, connection);
                command.Parameters.AddWithValue("@name", name);
                SQLiteDataAdapter adap = new SQLiteDataAdapter(command);
                DataTable dt = new DataTable();
                adap.Fill(dt);

                connection.Close();

                if (dt.Rows.Count != 0)
                    return Int64.Parse(dt.Rows[0][0].ToString());
            }
            catch (Exception e)
            {
                   connection.Close();
                return 0;

            }
            return 0;
        }
        /// <summary>
        /// Loads every stored name and compares each with ==. A match on any row, including the one
        /// being edited, returns true.
        /// </summary>
        public bool isExisted(string name)
        {
            string query = "SELECT Name FROM TblSupType";

            SQLiteDataAdapter adap = new SQLiteDataAdapter(query, conection);
            DataTable dt = new DataTable();
            adap.Fill(dt);
            string exist = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                exist = dt.Rows[i][0].ToString();
                if (name == exist)
                    return true;
            }

            return false;

        }
    

    }
}
