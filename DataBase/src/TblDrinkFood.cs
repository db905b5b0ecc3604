/*
 * Keeps links between super drinks and food matches in TblDrinkFood. Insert adds a pair only when
 * Contains finds no matching row, and the delete methods remove either one pair or every pair for
 * a drink. Each public method opens the shared connection and closes it again before returning.
 * The constructor closes a connection that arrives open, so the first Open call starts from a
 * closed state.
 */
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblDrinkFood
    {
        private SQLiteConnection c;
        public TblDrinkFood(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            c = c1;
        }
        public long Insert( long superdrinkID, long foodmatchID)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("INSERT INTO TblDrinkFood (SuperDrinkID, FoodMatchID) VALUES ( " +
                                    superdrinkID + "," + foodmatchID + " )", c);
            // Contains runs on the connection opened above. The data adapter leaves an already
            // open connection open, so ExecuteScalar below can still use it.
            if (!Contains(superdrinkID, foodmatchID))
            {            
                    command.ExecuteScalar();                  
            }
            c.Close();
            // Returns 1 whether the pair was added or was already present.
            return 1;
        }
        public void Delete(long superdrink, long food)
        {
            c.Open();
            // Both ids must match, so only that one pair is removed.
            SQLiteCommand com = new SQLiteCommand("DELETE FROM TblDrinkFood WHERE (SuperDrinkID = " + superdrink + ") AND (FoodMatchID ="+food+")", c);
            com.ExecuteScalar();
            c.Close();
        }
        public void DeleteByDrink(long superdrink)
        {
            c.Open();
            // Removes every food link of this super drink at once.
            SQLiteCommand com = new SQLiteCommand("DELETE FROM TblDrinkFood WHERE (SuperDrinkID = " + superdrink + ")", c);
            com.ExecuteScalar();
            c.Close();
        }

        /// <summary>
        /// Never opens the connection itself. Fill opens and closes it only when it finds it
        /// closed.
        /// </summary>
        private bool Contains(long superdrinkID, long foodmatch)
        {
            SQLiteCommand command = new SQLiteCommand("SELECT * FROM TblDrinkFood WHERE (SuperDrinkID = " + superdrinkID + ") AND (FoodMatchID = " + foodmatch + ")", c);
            SQLiteDataAdapter sda = new SQLiteDataAdapter(command);
            DataTable dt = new DataTable();
            sda.Fill(dt);
            return (dt.Rows.Count != 0);
        }
    
    }
}
