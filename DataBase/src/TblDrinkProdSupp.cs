/*
 * Stores ProdSuppID and DrinkID pairs in TblDrinkProdSupp. A pair is added only when Contains
 * finds no matching row, and rows are deleted by either id or by both. Every public method opens
 * the connection given to the constructor and closes it before returning normally.
 */
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblDrinkProdSupp
    {
        private SQLiteConnection conection;

        public TblDrinkProdSupp(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
        }
        public long Insert(long prodsuppID, long drinkID)
        {
            conection.Open();
            SQLiteCommand command = new SQLiteCommand("INSERT INTO TblDrinkProdSupp (ProdSuppID, DrinkID) VALUES ( " +
                                    prodsuppID + "," + drinkID + " )", conection);
            // The arguments are swapped here because Contains takes the drink id first. The query
            // still tests the same pair as the INSERT above.
            if (!Contains(drinkID, prodsuppID))
            {           
                command.ExecuteScalar();
            }
            conection.Close();
            // Returns 2 whether or not a row was inserted, so the result does not tell a caller
            // whether the pair already existed.
            return 2;
           
        }
        /// <summary>
        /// The result is always true. If the command fails, the exception reaches the caller
        /// instead.
        /// </summary>
        public bool DeleteByProdSupp(long prodsupp)
        {
            conection.Open();
            SQLiteCommand com = new SQLiteCommand(("DELETE FROM TblDrinkProdSupp WHERE ProdSuppID = " + prodsupp), conection);
            com.ExecuteNonQuery();
            conection.Close();
            return true;
        }
        public bool DeleteByDrink(long drinkID)
        {
            conection.Open();
            SQLiteCommand com = new SQLiteCommand(("DELETE FROM TblDrinkProdSupp WHERE DrinkID = " + drinkID), conection);
            com.ExecuteNonQuery();
            conection.Close();
            return true;
        }
        /// <summary>
        /// Only the row matching both the drink and the ProdSuppID is removed. Other links of
        /// either id stay.
        /// </summary>
        public bool Delete(long drinkID, long prodsupp)
        {
            conection.Open();
            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblDrinkProdSupp WHERE (DrinkID = " + drinkID+ " ) AND (ProdSuppID = "+prodsupp+" )",conection);
            comm.ExecuteNonQuery();
            conection.Close();
            return true;
        }
         /// <summary>
         /// Runs inside Insert's open connection. Fill keeps that connection open for the insert
         /// that follows.
         /// </summary>
         private bool Contains(long drinkID, long prodsuppID)
        {
            SQLiteCommand command = new SQLiteCommand("SELECT * FROM TblDrinkProdSupp WHERE (DrinkID = " + drinkID + ") AND (ProdSuppID = " + prodsuppID + ")", conection);
            SQLiteDataAdapter sda = new SQLiteDataAdapter(command);
            DataTable dt = new DataTable();
            sda.Fill(dt);
            return (dt.Rows.Count != 0);
        }
    
       
    }
}
