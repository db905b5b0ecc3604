/*
 * Stores ratings of drinks in TblDrinkRating and reads them back by RatingID. Insert first asks
 * isExisted for a row with the same drink, rating, rating system and note, and adds a row only
 * when there is none. Update and Delete address single rows by RatingID, while DeleteByDrink
 * removes all ratings of one drink. The date, note and text go in as parameters, and the numeric
 * ids are joined into the SQL string. Each method leaves the shared connection closed on its
 * normal path.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public class TblDrinkRating
    {
        private SQLiteConnection c;
        public TblDrinkRating(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            c = c1;
        }

        public bool Insert(long drinkID, long rating, string ratingdate, string note, long ratingsysID, string ratingtxt)
        {

            // isExisted opens and closes the connection itself. That is why this check runs before
            // Open here, and the connection is closed again when the insert starts.
            if (!isExisted(drinkID, ratingsysID, rating, note))
            {
                c.Open();
                SQLiteCommand command = new SQLiteCommand("INSERT INTO TblDrinkRating (DrinkID, Rating, RatingDate, Note, RatingSysID, RatingTxt) VALUES (" +
                drinkID + " ," + rating + " ,@ratingdate ,@note , " + ratingsysID + ",@ratingtxt )", c);
                command.Parameters.AddWithValue("@ratingdate", ratingdate);
                command.Parameters.AddWithValue("@note", note);
                command.Parameters.AddWithValue("@ratingtxt", ratingtxt);

                command.ExecuteScalar();
                c.Close();
                return true;
            }
            // False means a matching rating already exists and nothing was written.
            return false;
        }
        public bool Update(long drinkID, long rating, string ratingdate, string note, long ratingsysID, string ratingtxt, long ratingID)
        {
            try
            {
                // Closing first makes Open below start from a closed connection, even if an
                // earlier call left it open.
                if (c.State == ConnectionState.Open)
                    c.Close();
                c.Open();

                SQLiteCommand command = new SQLiteCommand("UPDATE TblDrinkRating SET DrinkID = " + drinkID +
                    ", Rating = " + rating + ", RatingDate = @ratingdate, Note = @note, RatingSysID = " + ratingsysID + ", RatingTxt = @ratingtxt"
                    + " WHERE RatingID = " + ratingID, c);
                command.Parameters.AddWithValue("@ratingdate", ratingdate);
                command.Parameters.AddWithValue("@note", note);
                command.Parameters.AddWithValue("@ratingtxt", ratingtxt);

                command.ExecuteScalar();

                c.Close();

                return true;
            }
            catch (Exception e)
            {
                // Any failure in opening or executing ends here. The connection is closed, and
                // false tells the caller the row was not changed.
                c.Close();
                return false;
            }  

        }

        public bool Delete(long key)
        {
            c.Open();
            SQLiteCommand com = new SQLiteCommand(("DELETE FROM TblDrinkRating WHERE RatingID = " + key), c);
            com.ExecuteScalar();
            c.Close();
            return true;

        }
        public bool DeleteByDrink(long key)
        {
            c.Open();
            SQLiteCommand com = new SQLiteCommand(("DELETE FROM TblDrinkRating WHERE DrinkID = " + key), c);
            com.ExecuteNonQuery();
            c.Close();
            return true;
        }
        /// <summary>
        /// Returns the first row whose RatingId matches, or null when there is none. Rows[0] throws
        /// on an empty table, and the catch then closes the connection and returns the still-null
        /// dr.
        /// </summary>
        public DataRow getRatingById(long ratingid)
        {
            c.Open();
            DataRow dr = null;
            try{
            string query = "SELECT * FROM TblDrinkRating WHERE RatingId = " + ratingid;
            DataTable tbl = new DataTable();           
            SQLiteDataAdapter adap = new SQLiteDataAdapter(query, c);
            adap.Fill(tbl);
            dr = tbl.Rows[0];
            c.Close();
            return dr;
            }
            catch (Exception e)
            { 
                c.Close();
                return dr;
            }
        }

        /// <summary>
        /// Opens the connection only if it is closed, and closes it on both paths. If Fill fails,
        /// the table stays empty and the answer is false. Example: drink 5, rating 8, system 2 and
        /// note "dry" find an existing row with those four values and return true, while the same
        /// values with rating 7 return false.
        /// </summary>
        public bool isExisted(long drinkid, long ratingsysID, long rating, string note)
        {
            string query = "SELECT * FROM TblDrinkRating WHERE DrinkID = " + drinkid
                + " AND Rating = " + rating + " AND RatingSysID = " + ratingsysID + " AND Note = @note";
            if (c.State == ConnectionState.Closed)
                c.Open();
            SQLiteCommand comm = new SQLiteCommand(query, c);
            comm.Parameters.AddWithValue("@note", note);
            DataTable t = new DataTable();
            SQLiteDataAdapter sda = new SQLiteDataAdapter(comm);
            try
            {
                sda.Fill(t);
                c.Close();
            }
            catch (Exception e)
            {
                c.Close();
            }
            return !(t.Rows.Count == 0);
        }

    }
}
