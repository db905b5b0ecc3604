/*
 * Keeps SubTypeID, TypeID and ProdSuppID triples in TblSupplierType. Insert and Update first ask
 * Contains whether the same triple exists and write nothing if it does. Update rewrites the two
 * type ids on every row of a ProdSuppID and refuses ProdSuppID -1. The two DeleteByProdSupp
 * overloads remove rows by ProdSuppID, one from TblSupplierType and one from TblProdPSType.
 */
using System.Data.SQLite;
using System.Data;


namespace DataBase
{
    public class TblSupplierType
    {
        private SQLiteConnection conection;

        public TblSupplierType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;         
        }
        public long Insert(long subtypeid, long typeid, long prodsuppID)
        {
            conection.Open();
            SQLiteCommand command = new SQLiteCommand("INSERT INTO TblSupplierType (SubTypeID, TypeID, ProdSuppID) VALUES ( " +
                                    subtypeid + ", " + typeid + "," + prodsuppID+")", conection);

            // Runs on the connection opened above, which Fill leaves open for the insert.
            if (!Contains(subtypeid, typeid, prodsuppID))
            {
                command.ExecuteScalar();
                conection.Close();
                // Returns 1 when a row was added. Both branches close the connection before
                // returning.
                return 1;
            }
           
            else
            {
                conection.Close();
                // 0 means the exact triple was already stored.
                return 0;
            }
        }
        public bool Update(long subtypeid, long prodsuppid, long typeid)
        {
            // A ProdSuppID of -1 is rejected before any query and gives false.
            if (prodsuppid != -1)
            {
                // Called while the connection is closed, so the adapter opens and closes it for
                // its own query.
                if (!Contains(subtypeid, typeid, prodsuppid))
                {
                    conection.Open();
                    // Every row with this ProdSuppID gets the new SubTypeID and TypeID.
                    string q = "UPDATE TblSupplierType SET SubTypeID = " + subtypeid + ", TypeID ="
                        + typeid + "   WHERE ProdSuppID =" + prodsuppid;
                    SQLiteCommand com = new SQLiteCommand(q, conection);
                    com.ExecuteScalar();
                    conection.Close();
                    return true;
                }
                else
                    return false;
            }
            else
                return false;

          
        }
        private bool Contains(long subtypeid, long typeid, long prodsuppid)
        {
            SQLiteCommand command = new SQLiteCommand("SELECT * FROM TblSupplierType WHERE ((SubTypeID = " + subtypeid +") AND "+
                "(ProdSuppID = " + prodsuppid+") AND (TypeID = "+typeid+"))",conection);
            SQLiteDataAdapter sda = new SQLiteDataAdapter(command);
            DataTable dt = new DataTable();
            sda.Fill(dt);
            return (dt.Rows.Count != 0);
        }
        public bool DeleteByProdSupp(long prodsupp, long prodsubtype)
        {
            conection.Open();
            // This overload deletes TblProdPSType rows matching both ProdSuppID and ProdSubTypeID,
            // and always returns true.
            string q = "DELETE FROM TblProdPSType WHERE ProdSuppID = " + prodsupp + " and ProdSubTypeID = " + prodsubtype;
            SQLiteCommand command = new SQLiteCommand(q, conection);
            command.ExecuteScalar();
            conection.Close();
            return true;
        }
        public bool DeleteByProdSupp(long prodsupp)
        {
            conection.Open();
            // Removes every TblSupplierType row of this ProdSuppID, whatever its type ids.
            string q = "DELETE FROM TblSupplierType WHERE ProdSuppID = " + prodsupp;
            SQLiteCommand command = new SQLiteCommand(q, conection);
            command.ExecuteScalar();
            conection.Close();
            return true;
        }
}
}
