/*
 * Keeps the many-to-many pairs between SuperDrinkID and VariousID in TblDrinkVarious, and refuses
 * to add a pair that already exists. The class holds its own connection field, closed on
 * construction, and each method opens it for its work and closes it before returning.
 */
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblDrinkVarious
    {

        private SQLiteConnection c;

        public TblDrinkVarious(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            c = c1;
        }

        public long Insert(long superdrinkID, long variousID)
        {
            // A result of -1 reports that the pair was already present, and 1 that a row was
            // added.
            long returnstatus = -1;
            c.Open();

            SQLiteCommand comm = new SQLiteCommand("INSERT INTO TblDrinkVarious (SuperDrinkID, VariousID) VALUES ( " +
   superdrinkID + "," + variousID + " )", c);

            // Contains runs while the connection is open, so its Fill leaves the connection open
            // for the insert that follows.
            if (!(Contains(superdrinkID, variousID)))
            {
                comm.ExecuteScalar();
                returnstatus = 1;
            }


            c.Close();
            return returnstatus;



        }

        /// <summary>
        /// Removes only the one given pair; other links of the same drink stay.
        /// </summary>
        public void Delete(long superdrink, long variousID)
        {
            this.c.Open();
            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblDrinkVarious WHERE" +
                             " (SuperDrinkID = " + superdrink + ") AND (VariousID =" + variousID + ")", c);

            comm.ExecuteScalar();

            this.c.Close();
        }

        /// <summary>
        /// Removes all pairs of the given drink, whatever their VariousID.
        /// </summary>
        public void DeleteByDrink(long superdrink)
        {
            this.c.Open();
            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblDrinkVarious WHERE " +
                             "(SuperDrinkID = " + superdrink + ")", c);

            comm.ExecuteScalar();

            this.c.Close();
        }

        private bool Contains(long superdrinkID, long variousID)
        {
            SQLiteCommand comm = new SQLiteCommand("SELECT * FROM TblDrinkVarious WHERE " +
                          "(SuperDrinkID = " + superdrinkID + ") AND (variousID = " + variousID + ")", c);
            SQLiteDataAdapter ad = new SQLiteDataAdapter(comm);
            DataTable dt = new DataTable();
            ad.Fill(dt);
            // True when any row matches the pair.
            return (dt.Rows.Count != 0);
        }

    }


}
