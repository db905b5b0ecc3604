/*
 * Stores product ratings, each tying a ProdSuppID to a rating value under a RatingSysID, with a
 * date and a note, over one connection that every method shares and closes again. Insert first
 * calls isExisted, which opens and closes that same connection, so the check is finished before
 * Insert opens it again. The numeric ids go straight into the SQL text, while the date and the
 * note travel as parameters. Lookups that fail close the connection and answer null or false
 * instead of throwing.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public class TblProdRating
    {

        SQLiteConnection c;
        /// <summary>
        /// Leaves the connection closed so that the Open at the start of Insert, Delete and
        /// DeleteByProdSupp can succeed.
        /// </summary>
        public TblProdRating(SQLiteConnection c1)
        {
            c = c1;
            if (c.State == ConnectionState.Open)
                c.Close();
        }

        public bool Insert(long prodsuppID, long rating, long ratingsysID, string ratingdate, string note)
        {
            // An existing row with the same ProdSuppID, Rating and RatingSysID blocks the insert
            // and yields false; the date and the note take no part in the check. Example: a stored
            // row (5, 4, 2) stops a second rating of product 5 with value 4 under system 2, even
            // with a different date.
            if (!isExisted(prodsuppID, ratingsysID, rating))
            {
                c.Open();
                SQLiteCommand command = new SQLiteCommand("INSERT INTO TblProdRating (ProdSuppID, Rating, RatingSysID, RatingDate, Note) VALUES (" + prodsuppID + " , " + rating + ", " + ratingsysID + ", @ratingdate, @note )", c);
                command.Parameters.AddWithValue("@ratingdate", ratingdate);
                command.Parameters.AddWithValue("@note", note);
                command.ExecuteScalar();
                c.Close();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Closes first in case a previous call left the connection open. Any failure closes it
        /// and returns false.
        /// </summary>
        public bool Update(long prodsuppID, long rating, long ratingsysID, string ratingdate, string note, long prodratingID)
        {
            
            try
            {
                if (c.State == ConnectionState.Open)
                    c.Close();
                c.Open();
                SQLiteCommand command = new SQLiteCommand("UPDATE TblProdRating SET ProdSuppID = "+ prodsuppID + ", Rating = " 
                    + rating  + ", RatingSysID = " + ratingsysID + ", RatingDate = @ratingdate"
                    + ", Note = @note WHERE ProdRatingID = " + prodratingID, c);
                command.Parameters.AddWithValue("@ratingdate", ratingdate);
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
        /// <summary>
        /// Removes every rating of one product-supplier link, whatever its rating system.
        /// </summary>
        public bool DeleteByProdSupp(long key)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("DELETE FROM TblProdRating WHERE ProdSuppID = " + key, c);
            command.ExecuteScalar();
            c.Close();
            return true;
        }
        /// <summary>
        /// Errors are swallowed, so a caller cannot tell whether the row went.
        /// </summary>
        public void Delete(long prodratingID)
        {
            try
            {
                c.Open();
                SQLiteCommand command = new SQLiteCommand("DELETE FROM TblProdRating WHERE ProdRatingID = " + prodratingID, c);
                command.ExecuteScalar();
                c.Close();
            }
            catch (Exception exc)
            {
                c.Close();
            }
        }
        /// <summary>
        /// Opens the connection only when it is closed. An id with no row makes Rows[0] throw, and
        /// the catch turns that into null, the same answer as any other failure.
        /// </summary>
        public DataRow getProdRatingById(long ProdRatingID)
        { 
            string sql1 = "SELECT * FROM TblProdRating WHERE ProdRatingID = " + ProdRatingID;
            if (c.State == ConnectionState.Closed)
                c.Open();

            DataTable data = new DataTable();
             try
            {
                SQLiteDataAdapter da1 = new SQLiteDataAdapter(sql1, c);
                da1.Fill(data);
                DataRow prodratingrow = data.Rows[0];
                c.Close();
                return prodratingrow;
            }
             catch (Exception exc)
             {
                 c.Close();
                 return null;
             }
        }
        /// <summary>
        /// Any row matching all three values counts. If the query fails, the table stays empty and
        /// the answer is false.
        /// </summary>
        public bool isExisted(long prodsuppID, long ratingsysID, long rating)
        {
            string sql1 = "SELECT * FROM TblProdRating WHERE ProdSuppID = " + prodsuppID;

            sql1 = sql1 + " AND Rating = " + rating + " AND RatingSysID = " + ratingsysID;

            if (c.State == ConnectionState.Closed)
                c.Open();

            DataTable data = new DataTable();
            try
            {
                SQLiteDataAdapter da1 = new SQLiteDataAdapter(sql1, c);
                da1.Fill(data);      
                c.Close();
                
            }
            catch (Exception exc)
            {
                c.Close();
            }

            if (data.Rows.Count == 0)
                return false;

            return true;
            
        }
        
    }
}
