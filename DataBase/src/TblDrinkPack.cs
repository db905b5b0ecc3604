/*
 * Stores rows in TblDrinkPack that link a packing to a drink with stock-in and stock-out counts;
 * every value is joined into the SQL text as a number. Each command opens the connection, runs one
 * statement and closes it, and Insert then returns the inherited Identity() result.
 */
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    /// <summary>
    /// Represents existing kind of package for a product.
    /// </summary>
    public class TblDrinkPack : TblSuperTable
    {
        public TblDrinkPack(SQLiteConnection c1)
        {

            // Starting from a closed connection lets Delete and DeleteByDrink call Open
            // unconditionally.
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
            key = "DrinkPackID";
            tablename = "TblDrinkPack";
        }

        public long Insert(long packingID, long drinkID, long stockin, long stockout)
        {
            // Opens only if needed, but always closes afterwards.
            if (this.conection.State == ConnectionState.Closed)
                this.conection.Open();
            SQLiteCommand comm = new SQLiteCommand(
                "INSERT INTO TblDrinkPack (PackingID, DrinkID, StockIn, StockOut) VALUES ( " +
                packingID + "," + drinkID + " ," + stockin + " ," + stockout + " )", conection);
            comm.ExecuteScalar();
            this.conection.Close();
            return Identity();
        }

        public bool Update(long packingID, long drinkID, long stockin, long stockout, long drinkpackID)
        {
            if (this.conection.State == ConnectionState.Closed)
                this.conection.Open();
            // Rewrites all four columns of the row; an ID that matches no row changes nothing and
            // still returns true.
            SQLiteCommand comm = new SQLiteCommand("UPDATE TblDrinkPack SET PackingID = " + packingID +
                ", DrinkID = " + drinkID + ", StockIn = " + stockin + ", StockOut = " +
                stockout + " WHERE DrinkPackID = " + drinkpackID, conection);
            comm.ExecuteScalar();
            this.conection.Close();
            return true;
        }

        /// <summary>
        /// Removes at most the one row with this DrinkPackID, and returns true whether or not a row
        /// matched.
        /// </summary>
        public bool Delete(long key)
        {
            conection.Open();
            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblDrinkPack WHERE DrinkPackID = " + key, conection);
            comm.ExecuteScalar();
            this.conection.Close();
            return true;
        }

        public override bool Reference(long key)
        {
            // No references are reported for any key.
            return false;
        }


        /// <summary>
        /// Removes every pack row whose DrinkID matches, not a single row as Delete does.
        /// </summary>
        public bool DeleteByDrink(long key)
        {
            conection.Open();
            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblDrinkPack WHERE DrinkID = " + key, conection);
            comm.ExecuteNonQuery();
            this.conection.Close();
            return true;
        }
    }

}
