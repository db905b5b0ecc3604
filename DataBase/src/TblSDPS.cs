/*
 * Maintains TblSDPS, the pairs that link a SuperDrinkID to a ProdSuppID with an ISDefault flag.
 * Insert adds a pair only if Contains finds none, while Update and the DeleteBy methods change or
 * remove rows by numeric IDs joined into the SQL. SetDefault combines one read with one Update per
 * linked company. Every write method opens the connection and closes it, so each needs it closed
 * on entry.
 */
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblSDPS
    {
        private SQLiteConnection conection;

        public TblSDPS(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
        }

        public long Insert(long superdrinkID, long prodsuppID, long isdefault)
        {

            conection.Open();

            SQLiteCommand comm = new SQLiteCommand("INSERT INTO TblSDPS " +
                "(SuperDrinkID, ProdSuppID, ISDefault) VALUES (" +
                 superdrinkID + " , " + prodsuppID + ", " + isdefault + ")", conection);

            // Contains runs while the connection is open. A pair already present is left
            // untouched, including its ISDefault, and 1 is returned in both cases.
            if (!(Contains(superdrinkID, prodsuppID)))
            {
                comm.ExecuteScalar();
            }

            this.conection.Close();
            return 1;


        }

        public bool Update(long superdrinkID, long prodsuppID, long isdefault)
        {
            this.conection.Open();

            // Changes ISDefault only for the exact pair; other links of the same drink keep their
            // flags.
            SQLiteCommand comm = new SQLiteCommand("UPDATE TblSDPS SET" +
                " ISDefault = " + isdefault +
                " WHERE (SuperDrinkID = " + superdrinkID +
                ") AND ( ProdSuppID = " + prodsuppID + ")"
                , conection);

            comm.ExecuteScalar();

            this.conection.Close();

            return true;

        }

        /// <summary>
        /// Removes every link of the company across all drinks.
        /// </summary>
        public bool DeleteByProdSupp(long prodsupp)
        {

            this.conection.Open();

            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblSDPS WHERE (ProdSuppID = " + prodsupp +
                  " )", conection);

            comm.ExecuteScalar();

            this.conection.Close();

            return true;

        }

        /// <summary>
        /// Removes every company link of the drink.
        /// </summary>
        public bool DeleteBySuperDrink(long superdrink)
        {

            this.conection.Open();

            SQLiteCommand comm = new SQLiteCommand("DELETE FROM TblSDPS WHERE (SuperDrinkID = " + superdrink +
                  " )", conection);

            comm.ExecuteScalar();

            this.conection.Close();

            return true;

        }

        private bool Contains(long superdrinkID, long prodsuppID)
        {
            SQLiteCommand comm = new SQLiteCommand("SELECT * FROM TblSDPS WHERE" +
                                                     " (SuperDrinkID = " + superdrinkID + ")" +
                                                      " AND (ProdSuppID = " + prodsuppID + ")", conection);
            SQLiteDataAdapter ad = new SQLiteDataAdapter(comm);
            DataTable dt = new DataTable();
            ad.Fill(dt);
            return (dt.Rows.Count != 0);
        }

        /// <summary>
        /// Leaves only the chosen company flagged for the drink: for drink 7 linked to companies 3,
        /// 5 and 9, SetDefault(5, 7) writes 1 for 5 and 0 for 3 and 9. If the company is not linked
        /// to the drink, all links are set to 0.
        /// </summary>
        public void SetDefault(long prodsupp,long superDrinkID)
        {
            string query = "SELECT ProdSuppID FROM TblSDPS" +
               " WHERE SuperDrinkID = " + superDrinkID;

            DataTable dt= new DataTable();
            SQLiteDataAdapter ad = new SQLiteDataAdapter(query,conection);
            // Fill restores the connection to closed, which the Open inside each Update call
            // requires.
            ad.Fill(dt);

            long prodsuppid;
            foreach (DataRow row in dt.Rows)
            {
                // The ID column is read as a 64-bit integer, the type the SQLite provider gives
                // integer columns.
                prodsuppid= (long)row[0];
                if (prodsuppid != prodsupp)
                {
                    Update(superDrinkID, prodsuppid, 0);
                }
                else
                {
                    Update(superDrinkID, prodsuppid, 1);
                }
            }
        }

    
    }


}
