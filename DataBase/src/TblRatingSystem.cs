/*
 * Manages rating systems, which are named scales with a minimum, a maximum and a rating character,
 * on a caller-supplied connection that each method closes before it returns. The static
 * constructor registers MySequence with SQLite before the class is first used, and the COLLATE
 * MYSEQUENCE ordering in SortedSelectEdit relies on that registration. Name clashes are checked
 * through isExisted before inserts and renames. Deletion is refused while rows in TblDrinkRating
 * or TblProdRating still point at the system.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public class TblRatingSystem
    {
        SQLiteConnection c;
        static TblRatingSystem()
        {
            SQLiteFunction.RegisterFunction(typeof(MySequence));
        }
        public TblRatingSystem(SQLiteConnection c1)
        {
            if(c1.State == ConnectionState.Open)
                c1.Close();
            c = c1;
        }

        /// <summary>
        /// Returns 1 when a new row was written and 0 when a system with the same name already
        /// exists. The name check closes the connection first, so the Open here does not clash with
        /// it.
        /// </summary>
        public long Insert(string name, long minvalue, long maxvalue, string ratingchar)
        {
            if (!isExisted(name))
            {
                c.Open();
                SQLiteCommand command = new SQLiteCommand("INSERT INTO TblRatingSystem (Name, MinValue, MaxValue, RatingChar) VALUES ( @name,"
                    + minvalue + " ," + maxvalue + " , @ratingchar )", c);
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@ratingchar", ratingchar);
                command.ExecuteScalar();
                c.Close();
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Rewrites all four columns without the name check that Update_Cex performs.
        /// </summary>
        public bool Update(string name, long minvalue, long maxvalue, string ratingchar, long ratingsysID)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("UPDATE TblRatingSystem SET Name = @name, MinValue = " + minvalue 
                + ", MaxValue = " + maxvalue + ", RatingChar = @ratingchar WHERE RatingSysID = " + ratingsysID, c);
            command.Parameters.AddWithValue("@name", name);
            command.Parameters.AddWithValue("@ratingchar", ratingchar);
            command.ExecuteScalar();
            c.Close();
            return true;
        }
        /// <summary>
        /// Leaves RatingChar untouched. A name that no row holds is written together with the new
        /// bounds. If the name exists, only the row with this id may keep it: its bounds are
        /// updated and true is returned. If the id belongs to a different system or matches no row,
        /// nothing changes and the answer is false. Example: renaming system 3 to a name held by
        /// system 7 returns false.
        /// </summary>
        public bool Update_Cex(string name, long min, long max, long ratingsys)
        {
            if (!isExisted(name))
            {
                c.Open();
                SQLiteCommand command = new SQLiteCommand("UPDATE TblRatingSystem SET Name = @name ,MinValue = "
                    + min + ", MaxValue = " + max + " WHERE RatingSysID = " + ratingsys , c);
                command.Parameters.AddWithValue("@name", name);
                command.ExecuteScalar();
                c.Close();
                return true;
            }
            else
            {
                
                c.Open();
                SQLiteCommand comtemp = new SQLiteCommand("SELECT Name FROM TblRatingSystem WHERE RatingSysID = " + ratingsys, c);
                SQLiteDataReader r = comtemp.ExecuteReader();
                if (r.HasRows)
                {
                    while (r.Read())
                    {
                         string temp = r["Name"].ToString();
                        if (temp == name)
                        {
                            // Closes the reader before the UPDATE is issued on the same
                            // connection.
                            r.Close();
                            SQLiteCommand command = new SQLiteCommand("UPDATE TblRatingSystem SET MinValue = "
                                + min + ", MaxValue = " + max+ " WHERE RatingSysID = " + ratingsys, c);
                            command.ExecuteScalar();
                            c.Close();
                            return true;
                        }
                        
                        r.Close();
                        c.Close();
                        return false;
                    }

                }
                else
                {
                    r.Close();
                    c.Close();
                    return false;
                }
                return false;
            }
           
        }
        /// <summary>
        /// Reference runs while the connection is already open. The prepared DELETE executes only
        /// when no rating refers to the key; otherwise the method returns false.
        /// </summary>
        public bool Delete(long key)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("DELETE FROM TblRatingSystem WHERE RatingSysID = " + key, c);
            if (!Reference(key))
            {
                command.ExecuteScalar();
                c.Close();
                return true;
            }
            c.Close();
            return false;
        }
        /// <summary>
        /// Returns true when any row in TblDrinkRating or TblProdRating uses this RatingSysID. The
        /// drink table is checked first, and a hit there skips the second query.
        /// </summary>
        bool Reference(long key)
        {
            string sql = "SELECT Note FROM TblDrinkRating WHERE RatingSysID = " + key;
            if (DataBase.TblSuperTable.HasInfo(sql, c))
                return true;
            sql = "SELECT Note FROM TblProdRating WHERE RatingSysID = " + key;
            if (DataBase.TblSuperTable.HasInfo(sql, c))
                return true;
            return false;
        }
        /// <summary>
        /// The adapter's Fill opens and closes the connection itself. The single result table is
        /// renamed TblRatingSystem so that callers can find it by that name.
        /// </summary>
        public DataSet SortedSelectEdit()
        {
            string sql = "SELECT * FROM TblRatingSystem order by Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, c);
            DataSet data = new DataSet();
            da.Fill(data);
            data.Tables[0].TableName = "TblRatingSystem";
            return data;
        }
      
        /// <summary>
        /// Matches the name exactly through a parameter. A failed query leaves the table empty, so
        /// the answer is false.
        /// </summary>
        public bool isExisted(string name)
        {
            string sql1 = "SELECT * FROM TblRatingSystem WHERE Name = @name";

            if (c.State == ConnectionState.Closed)
                c.Open();

            DataTable data = new DataTable();
            try
            {
                SQLiteDataAdapter da1 = new SQLiteDataAdapter(sql1, c);
                da1.SelectCommand.Parameters.AddWithValue("@name", name);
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
