/*
 * Wraps the TblAddress table on a shared SQLite connection: it inserts and updates address rows
 * through named parameters, and looks rows up by their exact Address text. The write methods close
 * the connection if it is open, open it for one command, and close it again, so each call leaves
 * it closed. Insert then returns the inherited Identity() result after that close. ContainsAdress
 * lets a data adapter use the connection as it finds it, while GetIDByAdress opens the connection
 * itself and so needs it closed on entry.
 */
using System;
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    /// <summary>
    /// Logical location of entity of kind order, distributor ...
    /// </summary>
    public class TblAddress : TblSuperTable
    {

        /// <summary>
        /// Definition of fields used in this class
        /// </summary>
        public TblAddress(SQLiteConnection c1)
        {
            // Stores the connection and names the key column and table in inherited fields; unlike
            // the other table classes here, this constructor leaves the connection's state as it
            // finds it.
            conection = c1;
            key = "AddressID";
            tablename = "TblAddress";
        }

        public override bool Reference(long key)
        {
            // Reports no references for any key, so callers asking whether an address is
            // referenced always get false.
            return false;
        }

        /// <summary>
        /// Insert a new adress
        /// </summary>
        /// <param name="address"></param>
        /// <param name="country"></param>
        /// <param name="phone"></param>
        /// <param name="fax"></param>
        /// <param name="homepage"></param>
        /// <param name="email"></param>
        /// <param name="mobile"></param>
        /// <returns></returns>
        /// 
        public long Insert(string address, string country, string phone,
            string fax, string homepage, string email, string mobile
             )
        {

            // Closing first lets the Open below succeed whatever state an earlier caller left the
            // connection in, since opening an already open connection throws.
            if (this.conection.State == ConnectionState.Open)
                this.conection.Close();

            SQLiteCommand comm = new SQLiteCommand("INSERT INTO TblAddress (Address, Country, Phone," +
                " Fax, HomePage, Email, Mobile) VALUES (" +
                "@address, @country, @phone, @fax, @homepage, @email, @mobile)", conection);
            // Values go in as parameters, so text containing quotes, such as O'Brien Street, is
            // stored as given.
            comm.Parameters.AddWithValue("@address", address);
            comm.Parameters.AddWithValue("@country", country);
            comm.Parameters.AddWithValue("@phone", phone);
            comm.Parameters.AddWithValue("@fax", fax);
            comm.Parameters.AddWithValue("@homepage", homepage);
            comm.Parameters.AddWithValue("@email", email);
            comm.Parameters.AddWithValue("@mobile", mobile);

            this.conection.Open();

            
            // The INSERT returns no row; ExecuteScalar only runs it.
            comm.ExecuteScalar();
            this.conection.Close();

            // The returned value comes from the inherited Identity(), called once this method has
            // closed the connection.
            return Identity();
        }

        /// <summary>
        /// Update a existing Address
        /// </summary>
        /// <param name="address"></param>
        /// <param name="country"></param>
        /// <param name="phone"></param>
        /// <param name="fax"></param>
        /// <param name="homepage"></param>
        /// <param name="email"></param>
        /// <param name="mobile"></param>
        /// <param name="addressID"></param>
        /// <returns></returns>
        /// 
        public bool Update(string address, string country, string phone,
                               string fax, string homepage, string email, string mobile, long addressID
                           )
        {
            if (this.conection.State == ConnectionState.Open)
                this.conection.Close();
            // Only the text columns are parameters; the numeric addressID is joined into the WHERE
            // clause, so an ID that matches no row updates nothing and the method still returns
            // true.
            SQLiteCommand comm = new SQLiteCommand("UPDATE TblAddress " +
                              "SET Address = @address, Country = @country, " +
                              "Phone = @phone, Fax = @fax, " +
                              "HomePage = @homepage, Email = @email, " +
                              "Mobile = @mobile" +
                              " WHERE AddressID = " + addressID, conection);
            comm.Parameters.AddWithValue("@address", address);
            comm.Parameters.AddWithValue("@country", country);
            comm.Parameters.AddWithValue("@phone", phone);
            comm.Parameters.AddWithValue("@fax", fax);
            comm.Parameters.AddWithValue("@homepage", homepage);
            comm.Parameters.AddWithValue("@email", email);
            comm.Parameters.AddWithValue("@mobile", mobile);
            this.conection.Open();
            comm.ExecuteScalar();
            this.conection.Close();

            // Returns true unconditionally; a failing command surfaces as an exception instead.
            return true;
        }
        
        /// <summary>
        /// checks if one adress is in the database
        /// </summary>
        /// <param name="adress"></param>
        /// <returns></returns>
        public bool ContainsAdress(string adress)
        {
          // The match is on the exact Address text, and any number of matching rows counts as
          // found.
          SQLiteCommand comm= new SQLiteCommand("SELECT * FROM 'TblAddress' WHERE Address = @address", this.conection);
          comm.Parameters.AddWithValue("@address", adress);
          SQLiteDataAdapter ad= new SQLiteDataAdapter(comm);
          DataTable dt= new DataTable();
          // Fill opens a closed connection for the query and closes it afterwards, so this method
          // works with the connection closed.
          ad.Fill(dt);
          return (dt.Rows.Count > 0);
        }

        /// <summary>
        /// returns the adressId of a adress from the database
        /// </summary>
        /// <param name="adress"></param>
        /// <returns></returns>
        public int GetIDByAdress(string adress)
        {
            SQLiteCommand comm = new SQLiteCommand("SELECT AddressID FROM TblAddress WHERE Address = @address", this.conection);
            comm.Parameters.AddWithValue("@address", adress);
            // Opening here throws if the connection is already open, so callers must leave it
            // closed.
            this.conection.Open();
            // ExecuteScalar gives the first matching row's ID, or null when no row matches;
            // Convert.ToInt32 turns null into 0, so an unknown address yields 0.
            int id = Convert.ToInt32(comm.ExecuteScalar());
            this.conection.Close();
            return id;  
        }
    }

}
