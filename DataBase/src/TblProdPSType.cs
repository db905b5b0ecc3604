using System;
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    /// <summary>
    /// Wraps the TblProdPSType link table that ties a product-supplier entry to a product subtype;
    /// every public method opens and closes the shared connection itself.
    /// </summary>
    public class TblProdPSType
    {
        SQLiteConnection conection;
        /// <summary>
        /// The connection is stored closed so that each method can call Open without failing on an
        /// already open connection.
        /// </summary>
        public TblProdPSType(SQLiteConnection c1)
        {
            // Check if the connection is already open, if it then close it if not just save it
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
        }

        // Method to insert combination into database, returns 1 if inserted, 0 if it already exists
        public long Insert(long prodsubtypeID, long prodsuppID)
        {
            // Contains below runs its query on this same connection, so it must be opened before
            // that check.
            conection.Open(); // Open Connection to db
            // Create query to insert based on parameters
            SQLiteCommand com = new SQLiteCommand("INSERT INTO TblProdPSType (ProdSubTypeID, ProdSuppID) VALUES ( @prodsubtypeID, @prodsuppID)", conection);
            com.Parameters.AddWithValue("@prodsubtypeID", prodsubtypeID);
            com.Parameters.AddWithValue("@prodsuppID", prodsuppID);

            // Check if the subtype id and prodsupp combo doesn't exist yet, inserts if doesn't exist
            if (!Contains(prodsubtypeID, prodsuppID))
            {
                // Executed only after Contains found no row with the same pair, so a repeated call
                // with the same pair leaves one row and returns 0.
                com.ExecuteScalar(); // Execute query
                conection.Close(); // Close Connection
                return 1; // Return 1 if built
            }
            else
            {

                conection.Close(); // Close Connection
                return 0; // Return 0 if overlap
            }
        }

        // Finds through which combinations are already in it as well as what prodsuppID we'll update with prodsubtypeID
        public bool Update(long prodsubtypeID, long prodsuppID)
        {
            // Checking whether still has a subtype connected or not
            if (prodsubtypeID != -1)
            {
                // If there is no row for the prodsupp yet, a new one is inserted
                if (!ContainsProdSupp(prodsuppID))
                {
                    // Reached when the product-supplier has no link yet, so the new link is added
                    // instead of updated.
                    conection.Open(); // Open Connection

                    // Create query
                    SQLiteCommand com1 = new SQLiteCommand("INSERT INTO TblProdPSType VALUES(@prodsubtypeID, @prodsuppID)", conection);
                    com1.Parameters.AddWithValue("@prodsubtypeID", prodsubtypeID);
                    com1.Parameters.AddWithValue("@prodsuppID", prodsuppID);
                    com1.ExecuteScalar(); // Execute query
                    conection.Close(); // Close Connection
                    return true;

                }
                else if (!Contains(prodsubtypeID, prodsuppID))
                {
                    // Update Query replaces the subtype of the existing prodsupp row
                    conection.Open(); // Open Connection
                    // Rewrites the subtype on every row for this product-supplier, so one
                    // product-supplier keeps a single subtype after this runs.
                    SQLiteCommand com = new SQLiteCommand("UPDATE TblProdPSType SET ProdSubTypeID = @prodsubtypeID   WHERE ProdSuppID =@prodsuppID", conection);
                    com.Parameters.AddWithValue("@prodsubtypeID", prodsubtypeID);
                    com.Parameters.AddWithValue("@prodsuppID", prodsuppID);
                    com.ExecuteScalar(); // Execute Query
                    conection.Close(); // Close Connection
                    return true;
                }
                else
                    return false;
            }
            // if prodsubtypeid = -1
            else if (!Contains(prodsubtypeID, prodsuppID))
            {
                // With -1 the existing rows for the product-supplier are set to -1 rather than
                // deleted, and a failing update returns false instead of throwing.
                try
                {
                    // Update Query replaces the parameters
                    conection.Open(); // Open Connection
                    SQLiteCommand com = new SQLiteCommand("UPDATE TblProdPSType SET ProdSubTypeID = @prodsubtypeID   WHERE ProdSuppID =@prodsuppID", conection);
                    com.Parameters.AddWithValue("@prodsubtypeID", prodsubtypeID);
                    com.Parameters.AddWithValue("@prodsuppID", prodsuppID);
                    com.ExecuteScalar(); // Execute Query
                    conection.Close(); // Close Connection
                    return true;
                }
                catch (Exception ex)
                {
                    conection.Close();
                    return false;
                }

            }
            else
                return true;
        }

        // Checks whether a combination already exists in the database or not
        private bool Contains(long prodsubtypeID, long prodsuppID)
        {
            // Query to select
            SQLiteCommand com = new SQLiteCommand("SELECT * FROM TblProdPSType WHERE (ProdSubTypeID = @prodsubtypeID) AND (ProdSuppID = @prodsuppID)", conection);
            com.Parameters.AddWithValue("@prodsubtypeID", prodsubtypeID);
            com.Parameters.AddWithValue("@prodsuppID", prodsuppID);
            SQLiteDataAdapter da = new SQLiteDataAdapter(com);
            DataTable dt = new DataTable();
            da.Fill(dt); // fill dt with da
            // Any matching row counts, so duplicate rows still give true.
            return dt.Rows.Count != 0;
        }

        // Checks whether a combination of prodsuppid already exists in the database or not
        private bool ContainsProdSupp(long prodsuppid)
        {
            // Query to select
            SQLiteCommand com = new SQLiteCommand("SELECT * FROM TblProdPSType WHERE ProdSuppID = @prodsuppid", conection);
            com.Parameters.AddWithValue("@prodsuppid", prodsuppid);
            SQLiteDataAdapter da = new SQLiteDataAdapter(com);
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt.Rows.Count != 0;
        }

        // Delete by prodsupp and prodsubtype IDs
        public bool DeleteByProdSupp(long prodsupp, long prodsubtype)
        {
            // Removes only the row matching both ids; returns true even when no row matched.
            conection.Open(); // Opens conn to db
            string code = "DELETE FROM TblProdPSType WHERE ProdSuppID = @prodsupp and ProdSubTypeID = @prodsubtype";
            SQLiteCommand com = new SQLiteCommand(code, conection);
            com.Parameters.AddWithValue("@prodsupp", prodsupp);
            com.Parameters.AddWithValue("@prodsubtype", prodsubtype);
            com.ExecuteScalar();
            conection.Close(); // Closes conn to db
            return true;
        }
        // overload
        public bool DeleteByProdSupp(long prodsupp)
        {
            // Removes every subtype link of this product-supplier.
            conection.Open();
            string code = "DELETE FROM TblProdPSType WHERE ProdSuppID = @prodsupp";
            SQLiteCommand com = new SQLiteCommand(code, conection);
            com.Parameters.AddWithValue("@prodsupp", prodsupp);
            com.ExecuteScalar();
            conection.Close();
            return true;
        }
    }
}
