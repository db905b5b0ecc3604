/*
 * Manages companies in TblProdSupp, whose ProdSupp flag splits them: the queries here treat 0 as
 * producer and 1 as supplier, and AlsoSupp = 1 also lists a producer among the suppliers. Insert
 * and Update pass text through parameters and join numeric values into the SQL, opening the
 * connection for one command and closing it again. Update and the list queries catch exceptions,
 * close the connection, and report false or null. The IsExistCompanyName overloads guard against
 * repeated names, and isAvailable checks TblSDPS and TblStockItem before a company may be removed.
 * Sorting uses the MYSEQUENCE collation, which must be registered on the connection.
 */
using System;
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblProdSupp : TblSuperTable
    {
        public TblProdSupp(SQLiteConnection c1)
        {
            // Leaving the connection closed matters because Insert, UpdateProducerSupplier and the
            // two list methods call Open unconditionally.
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
            key = "ProdSuppID";
            tablename = "TblProdSupp";
        }

        public override bool Reference(long key)
        {
            // Always false; the usage checks for this table are in isAvailable.
            return false;
        }

        /// <summary>
        /// Inserts a company as producer/supplier in the database
        /// </summary>
        /// <param name="companyname"></param>
        /// <param name="contactname"></param>
        /// <param name="contacttitle"></param>
        /// <param name="addressID"></param>
        /// <param name="prodsupp">true if supplier else producer</param>
        /// <param name="active"></param>
        /// <returns>ID of new producer/supplier</returns>
        /// 
        public long Insert(string companyname, string contactname,
                           string contacttitle,
                           long addressID, long prodsupp,
                           long active)
        {
            // Insert sets ProdSupp but not AlsoSupp or Note, which only Update writes.
            conection.Open();
            SQLiteCommand comm = new SQLiteCommand("INSERT INTO TblProdSupp (CompanyName" +
            ", ContactName, ContactTitle, AddressID, ProdSupp, Active) VALUES ( " +
            "@companyname, @contactname, @contacttitle, " +
            addressID + " ," + prodsupp + " ," + active + " )", conection);
            comm.Parameters.AddWithValue("@companyname", companyname);
            comm.Parameters.AddWithValue("@contactname", contactname);
            comm.Parameters.AddWithValue("@contacttitle", contacttitle);
            comm.ExecuteScalar();
            this.conection.Close();
            // The new ID is the inherited Identity() result, taken after the connection is closed.
            return Identity();
        }

        /// <summary>
        /// Edits a producer/supplier in the database
        /// </summary>
        /// <param name="companyname"></param>
        /// <param name="contactname"></param>
        /// <param name="contacttitle"></param>
        /// <param name="addressID"></param>
        /// <param name="alsosupp"></param>
        /// <param name="prodsuppID"></param>
        /// <param name="active"></param>
        /// <param name="note"></param>
        /// <returns></returns>
        /// 
        public bool Update(string companyname, string contactname,
                              string contacttitle, long addressID,
                              long alsosupp, long prodsuppID, long active, string note)
        {

            // Any failure closes the connection and returns false.
            try
            {
                // Closing first lets the Open succeed whatever state the connection was in.
                if (this.conection.State == ConnectionState.Open)
                    this.conection.Close();
                this.conection.Open();
                // Update writes AlsoSupp and Note but leaves ProdSupp unchanged; the role is
                // switched through UpdateProducerSupplier.
                SQLiteCommand comm = new SQLiteCommand("UPDATE TblProdSupp SET CompanyName = " +
                    "@companyname, " +
                    "ContactName = @contactname, " +
                    "ContactTitle = @contacttitle, " +
                    "AddressID = " + addressID + ", " +
                    "AlsoSupp = " + alsosupp + ", Active = " +
                    active + ", " +
                    "Note = @note WHERE ProdSuppID = " + prodsuppID, conection);
                comm.Parameters.AddWithValue("@companyname", companyname);
                comm.Parameters.AddWithValue("@contactname", contactname);
                comm.Parameters.AddWithValue("@contacttitle", contacttitle);
                comm.Parameters.AddWithValue("@note", note);
                comm.ExecuteScalar();
                this.conection.Close();
             return true;
            }
            catch (Exception)
            {
                this.conection.Close();
                return false;
            }

        }

        /// <summary>
        /// Used for set a supplier to producer role or back
        /// </summary>
        /// <param name="prodsuppID"></param>
        /// <param name="prodsupp"></param>
        /// <returns></returns>
        /// 
        public bool UpdateProducerSupplier(long prodsuppID, byte prodsupp) //Change a supplier to a producer
        {
            this.conection.Open();
            // The byte is joined into the SQL as a number; returns true whether or not the ID
            // matched a row.
            SQLiteCommand comm = new SQLiteCommand("UPDATE TblProdSupp SET ProdSupp = " + prodsupp + " WHERE ProdSuppID = " + prodsuppID, conection);
            comm.ExecuteScalar();
            this.conection.Close();
            return true;
        }

        /// <summary>
        /// Selects all producers sorted by company name
        /// </summary>
        /// <returns></returns>
        /// 

        public DataSet SortedSelectEdit()
        {

            // ProdSupp = 0 keeps producers only, and the table is renamed so callers find it as
            // TblProdSupp.
            string query = "SELECT * FROM TblProdSupp WHERE ProdSupp = 0 " +
                            "order by CompanyName COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter DaProdSup = new SQLiteDataAdapter(query, conection);

            DataSet dsprod = new DataSet();
            DaProdSup.Fill(dsprod);
            dsprod.Tables[0].TableName = "TblProdSupp";

            return dsprod;
        }

        /// <summary>
        /// Check if exist repeated company name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        /// 
        public bool IsExistCompanyName(string name)
        {
            // An empty name is never reported as a duplicate.
            if (name == "")
                return false;

            // Every name is loaded and compared in C#, so the match is exact and case-sensitive:
            // with Acme stored, ACME is not a duplicate.
            string query = "SELECT companyName FROM TblProdSupp ";

            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);
            DataTable dt = new DataTable();
            ad.Fill(dt);
            string companyname = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                companyname = dt.Rows[i][0].ToString();
                if (companyname == name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Edit-time variant: rows with the given ProdSuppID are left out, so a company keeping its
        /// own name is not reported as its own duplicate.
        /// </summary>
        public bool IsExistCompanyName(string name, long prodsuppID)
        {
            if (name == "")
                return false;

            string query = "SELECT companyName FROM TblProdSupp WHERE ProdSuppID != " + prodsuppID;

            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);
            DataTable dt = new DataTable();
            ad.Fill(dt);
            string companyname = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {

                companyname = dt.Rows[i][0].ToString();
                if (companyname == name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Show all suppliers
        /// </summary>
        /// <returns></returns>
        /// 
        public DataSet GetSuppliers()
        {
            // A company is listed as a supplier when ProdSupp is 1, or when it is a producer with
            // AlsoSupp set to 1.
            string query = "SELECT TblProdSupp.ProdSuppID, " +
                " TblProdSupp.CompanyName " +
                " FROM TblProdSupp " +
                " WHERE ((TblProdSupp.ProdSupp = 1)) OR ((TblProdSupp.AlsoSupp = 1)) " +
                " ORDER BY TblProdSupp.CompanyName COLLATE MYSEQUENCE ASC";
            DataSet ds = new DataSet();

            // Opening here means Fill leaves the connection open, so both paths below close it; a
            // failed Fill returns null instead of throwing.
            this.conection.Open();
            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);

            try
            {
                ad.Fill(ds);
                ds.Tables[0].TableName = "Suppliers";
            }

            catch (Exception)
            {
                this.conection.Close();
                return null;
            }
            this.conection.Close();
            return ds;
        }

        /// <summary>
        /// Retrun producers list
        /// </summary>
        /// <returns></returns>
        /// 
        public DataSet GetProducers()
        {
            // Lists only producers (ProdSupp = 0) linked through TblProdPSType to a subtype of
            // product type 1. A producer linked to several such subtypes appears once per link,
            // and this list is ordered without MYSEQUENCE.
            string query = "SELECT TblProdSupp.ProdSuppID, CompanyName " +
            "FROM TblProdSupp INNER JOIN TblProdPSType ON TblProdSupp.ProdSuppID = TblProdPSType.ProdSuppID " +
           "INNER JOIN TblProdSubType ON TblProdPSType.ProdSubTypeID = TblProdSubType.ProdSubTypeID " +
           "WHERE (TblProdSubType.ProdTypeID = 1) AND (ProdSupp = 0) ORDER BY TblProdSupp.CompanyName";
            DataSet ds = new DataSet();

            this.conection.Open();
            SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);

            try
            {
                ad.Fill(ds);
                ds.Tables[0].TableName = "Producers";
            }

            catch (Exception)
            {
                this.conection.Close();
                return null;
            }
            this.conection.Close();
            return ds;

        }

        /// <summary>
        /// Check if some supplier/producer is not in use
        /// </summary>
        /// <param name="prodsupp"></param>
        /// <returns></returns>
        /// 
        public bool isAvailable(long prodsupp)
        {
            try
            {
                // Any TblSDPS row naming this company makes it unavailable.
                string query = "SELECT * FROM TblSDPS WHERE ProdSuppID = " + prodsupp;
                SQLiteDataAdapter ad = new SQLiteDataAdapter(query, conection);
                DataTable dt = new DataTable();
                ad.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    return false;
                }

                query = "SELECT * FROM TblStockItem WHERE TblStockItem.ProdSuppID = " + prodsupp;
                ad = new SQLiteDataAdapter(query, conection);
                // The same DataTable is refilled; it was empty when the first check passed, so its
                // count now reflects TblStockItem alone.
                ad.Fill(dt);

                if (dt.Rows.Count > 0)
                {
                    return false;
                }
            }

            catch (Exception)
            {
                return false; //not possible to delete the record
            }

            // True only when neither table references the company and both queries ran.
            return true;


        }

    }
}
