/*
 * Records stock purchases, each with a count, a price, a buy date, a note, a drink, a packing and
 * an optional product-supplier link, on a connection that is closed between calls. A ProdSuppID of
 * -1 marks a row with no link: Insert leaves the column out, Update writes null, and Delete
 * matches rows whose ProdSuppID is null. Price, date and note are bound as parameters, while ids
 * and counts go into the SQL text. The DeleteBy methods clear every stock row tied to one drink,
 * one product-supplier link or one packing.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public class TblStockItem
    {
        SQLiteConnection c;
        /// <summary>
        /// Closes an open connection so that the Open at the top of each method succeeds.
        /// </summary>
        public TblStockItem(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            c = c1;

        }
        /// <summary>
        /// Returns 1 after the insert runs; no new id is read back. Example: prodsuppID -1 with
        /// drink 4 and pack 2 inserts a row whose ProdSuppID column is left out of the statement.
        /// </summary>
        public long Insert(long prodsuppID, long broughNo, string price, string buydate, string note, long drinkID, long drinkpackID)
        {
            c.Open();

            SQLiteCommand command;
            if (prodsuppID != -1) {
                command = new SQLiteCommand("INSERT INTO TblStockItem (ProdSuppID, BoughtNo, Price, BuyDate, Note, DrinkID, DrinkPackID) VALUES ( "
                          + prodsuppID + ", " + broughNo + ", @price, @buydate, @note, " + drinkID + "," + drinkpackID + " )", c);
            }
            else  command = new SQLiteCommand("INSERT INTO TblStockItem (BoughtNo, Price, BuyDate, Note, DrinkID, DrinkPackID) VALUES ( "
                          + broughNo + ", @price, @buydate, @note, " + drinkID + "," + drinkpackID + " )", c);
            command.Parameters.AddWithValue("@price", price);
            command.Parameters.AddWithValue("@buydate", buydate);
            command.Parameters.AddWithValue("@note", note);
            
            command.ExecuteScalar();
 
            c.Close();

            return 1;
        }
        /// <summary>
        /// Every column of the row keyed by stockID is overwritten. Only the execute step is
        /// guarded: a failure there closes the connection and yields false.
        /// </summary>
        public bool Update(long prodsuppID, long broughNo, string price, string buydate, string note, long drinkID, long drinkpackID, long stockID)
        {
            c.Open();

            SQLiteCommand command;
            
            // A real id is written into the UPDATE, while -1 stores an explicit null so that an
            // existing link is cleared.
            if (prodsuppID != -1)
            {
                command = new SQLiteCommand("UPDATE TblStockItem SET "
                        + " ProdSuppID = " + prodsuppID + ", BoughtNo = " + broughNo + ", Price = @price"
                        + ", BuyDate = @buydate, Note = @note"
                        + ", DrinkID = " + drinkID + ", DrinkPackID = " + drinkpackID+  
                                    " WHERE StockID = " + stockID
                        , c);
            }
            else command = new SQLiteCommand("UPDATE TblStockItem SET "
                        + " ProdSuppID = null, BoughtNo = " + broughNo + ", Price = @price"
                        + ", BuyDate = @buydate, Note = @note"
                        + ", DrinkID = " + drinkID + ", DrinkPackID = " + drinkpackID +   
                                    " WHERE StockID = " + stockID
                        , c);
            command.Parameters.AddWithValue("@price", price);
            command.Parameters.AddWithValue("@buydate", buydate);
            command.Parameters.AddWithValue("@note", note);
            try
            {
                command.ExecuteScalar();

            }
            catch (Exception exc)
            {
                c.Close();
                return false;
            }

            c.Close();

            return true;
        }
        /// <summary>
        /// Both keys must match. With prodKey -1 the row must have a null ProdSuppID, so a row that
        /// has a link is not removed by its StockID alone. Returns true even when no row matched.
        /// </summary>
        public bool Delete(long prodKey,long stockKey)
        {
            
            if (prodKey != -1) {
                 
            c.Open();
            SQLiteCommand delC = new SQLiteCommand("DELETE FROM TblStockItem WHERE (ProdSuppID = " + prodKey + ") AND (StockID = " + stockKey + ")", c);
            
            delC.ExecuteNonQuery();
            c.Close();
            return true;
            }
            else {
                c.Open();
                SQLiteCommand delc = new SQLiteCommand("DELETE FROM TblStockItem WHERE (ProdSuppID is null)AND (StockID = " + stockKey + ")", c);

                delc.ExecuteNonQuery();
                c.Close();
                return true;
            
            
            }
        }
        /// <summary>
        /// Every stock row of the drink is removed. ExecuteNonQuery's row count is discarded, so
        /// true says nothing about how many rows went.
        /// </summary>
        public bool DeleteByDrink(long key)
        {
            c.Open();
            SQLiteCommand delC = new SQLiteCommand("DELETE FROM TblStockItem WHERE DrinkID = " + key, c);
            delC.ExecuteNonQuery();
            c.Close();
            return true;
        }
        public bool DeleteByProd(long key)
        {
            c.Open();
            SQLiteCommand delC = new SQLiteCommand("DELETE FROM TblStockItem WHERE ProdSuppID = " + key, c);
            delC.ExecuteNonQuery();
            c.Close();
            return true;
        }
        public bool DeleteByPacking(long key)
        {
            c.Open();
            SQLiteCommand delC = new SQLiteCommand("DELETE FROM TblStockItem WHERE DrinkPackID = " + key, c);
            delC.ExecuteNonQuery();
            c.Close();
            return true;
        }
        private long GetNextStockID(long prodsupp)
        {
            long newID = 0;
            string sql = "SELECT StockID FROM TblStockItem WHERE ProdSuppID = "+prodsupp;

            DataTable data = new DataTable();
            SQLiteDataAdapter da1 = new SQLiteDataAdapter(sql, c);
            da1.Fill(data);

            if (data.Rows.Count == 0)
            {
                return 1;
            }
            foreach (DataRow dr in data.Rows)
            {
                long st = long.Parse(dr[0].ToString());
                newID = Math.Max(st, newID);
            }
            
            return ++newID;
        }
        /// <summary>
        /// Always omits ProdSuppID and, unlike Insert, takes the price as a float. Any failure,
        /// including one from Open, closes the connection and returns false.
        /// </summary>
        public bool InsertNullProdSuppID(long broughNo, float price, string buydate, string note, long drinkID, long drinkpackID)
        {
            try
            {

                c.Open();

                SQLiteCommand command;

                command = new SQLiteCommand("INSERT INTO TblStockItem (BoughtNo, Price, BuyDate, Note, DrinkID, DrinkPackID) VALUES ( "
                              +  broughNo + ", @price, @buydate, @note, " + drinkID + "," + drinkpackID + " )", c);
                command.Parameters.AddWithValue("@price", price);
                command.Parameters.AddWithValue("@buydate", buydate);
                command.Parameters.AddWithValue("@note", note);

                
                    command.ExecuteScalar();

                    c.Close();

                    return true;

            }
            catch (Exception exc)
            {
                c.Close();
                return false;
            }

        }
    }
}
