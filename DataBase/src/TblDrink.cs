/*
 * Stores and changes drink rows in TblDrink through one shared SQLite connection, which each
 * method opens for its command and closes again. Insert and Update each come in a pair: one
 * overload writes the Alcohol column, and the other leaves it out of an insert or sets it to null
 * on update. UpdateAlcohol changes that column alone. Each Insert closes the connection before
 * calling the inherited Identity, which reads the key it returns. Reference always answers false,
 * so the inherited Delete never refuses a drink.
 */
using System;
using System.Data;

using System.Data.SQLite;

namespace DataBase
{
    public class TblDrink : TblSuperTable
    {
        /// <summary>
        /// Constructor som tager connection som argument.
        /// </summary>
        /// <param name="c1"></param>
        public TblDrink(SQLiteConnection c1)
        {
            // The connection is left closed, because every method here calls Open itself without
            // checking the state first.
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            conection = c1;
            tablename = "TblDrink";
            key = "DrinkID";
        }


        public override bool Reference(long key)
        {
            return false;
        }


        /// <summary>
        /// Insert med alcohol
        /// </summary>
        /// <param name="alcohol"></param>
        /// <param name="superdrinkID"></param>
        /// <param name="prodYear"></param>
        /// <param name="age"></param>
        /// <param name="drinkafter"></param>
        /// <param name="drinkbefore"></param>
        /// <param name="pricenow"></param>
        /// <param name="location"></param>
        /// <param name="note"></param>
        /// <param name="superdrinkinfo"></param>
        /// <returns></returns>
        /// 
        public long Insert(float alcohol, long superdrinkID, long prodYear, long age, long drinkafter, long drinkbefore, decimal pricenow, string location, string note, long superdrinkinfo)
        {
            // Whole numbers go straight into the SQL text while Alcohol, PriceNow, Location and
            // Note are parameters.
            conection.Open();
            SQLiteCommand insertcommand = new SQLiteCommand("INSERT INTO TblDrink (Alcohol, SuperDrinkID, ProdYear, Age, DrinkAfter, DrinkBefore, PriceNow, Location, Note, SuperDrinkInf) VALUES ("
                + "@alcohol , " + superdrinkID + "," + prodYear + " ," + age + " ," + drinkafter + " ," + drinkbefore + " ,@pricenow ,@location ,@note , " + superdrinkinfo + ")",conection);
            insertcommand.Parameters.AddWithValue("@alcohol", alcohol);
            insertcommand.Parameters.AddWithValue("@pricenow", pricenow);
            insertcommand.Parameters.AddWithValue("@location", location);
            insertcommand.Parameters.AddWithValue("@note", note);
            // The command's result is not used. The new key is read afterwards by Identity on the
            // closed connection, which the data adapter opens for its own query.
            insertcommand.ExecuteScalar();
            conection.Close();
            return Identity();
        }

        /// <summary>
        /// insert uden alcohol
        /// </summary>
        /// <param name="superdrinkID"></param>
        /// <param name="prodYear"></param>
        /// <param name="age"></param>
        /// <param name="drinkafter"></param>
        /// <param name="drinkbefore"></param>
        /// <param name="pricenow"></param>
        /// <param name="location"></param>
        /// <param name="note"></param>
        /// <param name="superdrinkinfo"></param>
        /// <returns></returns>
        /// 
        public long Insert(long superdrinkID, long prodYear, long age, long drinkafter, long drinkbefore, decimal pricenow, string location, string note, long superdrinkinfo)
        {
            conection.Open();
            // Alcohol is missing from the column list, so the new row gets whatever the table
            // defines for that column.
            SQLiteCommand insertcommand = new SQLiteCommand("INSERT INTO TblDrink (SuperDrinkID, ProdYear, Age, DrinkAfter, DrinkBefore, PriceNow, Location, Note, SuperDrinkInf) VALUES ("
                + superdrinkID + "," + prodYear + " ," + age + " ," + drinkafter + " ," + drinkbefore + " ,@pricenow ,@location ,@note , " + superdrinkinfo + ")", conection);
            insertcommand.Parameters.AddWithValue("@pricenow", pricenow);
            insertcommand.Parameters.AddWithValue("@location", location);
            insertcommand.Parameters.AddWithValue("@note", note);
            insertcommand.ExecuteScalar();
            conection.Close();
            return Identity();
        }


        /// <summary>
        /// Every column is rewritten, so callers must pass the current values for any fields they
        /// do not mean to change.
        /// </summary>
        public bool Update(float alcohol, long superdrinkID, long prodYear, long age, long drinkafter, long drinkbefore, decimal pricenow, string location, string note, long superdrinkinfo, long drinkID)
        {
            conection.Open();
            // float.ToString follows the current culture, so a culture with a decimal comma would
            // give 12,5. The replace turns it into 12.5 before it is put, quoted, into the SQL
            // text.
            string alco = alcohol.ToString().Replace(',', '.');
            SQLiteCommand update = new SQLiteCommand("UPDATE TblDrink SET Alcohol = '" + alco + "', SuperDrinkID = " + superdrinkID + ", ProdYear = " + prodYear + 
                ", Age = " + age + ", DrinkAfter = " + drinkafter + ", DrinkBefore = " + drinkbefore + ", PriceNow = @pricenow" +
                ", Location = @location, Note = @note, SuperDrinkInf =" + superdrinkinfo + " WHERE DrinkID =" + drinkID, conection);
            update.Parameters.AddWithValue("@pricenow", pricenow);
            update.Parameters.AddWithValue("@location", location);
            update.Parameters.AddWithValue("@note", note);
            update.ExecuteScalar();
            conection.Close();
            // The result does not report whether any row matched drinkID.
            return true;
        }

        /// <summary>
        /// update alkohol
        /// </summary>
        /// <param name="alcohol"></param>
        /// <param name="drinkID"></param>
        /// <returns></returns>
        public bool UpdateAlcohol(float alcohol, long drinkID)
        {
            conection.Open();
            // Unlike Update, the alcohol value goes in as a parameter, so no decimal-separator
            // handling is needed.
            SQLiteCommand update = new SQLiteCommand("Update TblDrink SET Alcohol = @alcohol WHERE DrinkID =" + drinkID, conection);
            update.Parameters.AddWithValue("@alcohol", alcohol);
            update.ExecuteScalar();
            conection.Close();
            return true;
        }

        public bool Update(long superdrinkID, long prodYear, long age, long drinkafter, long drinkbefore, decimal pricenow, string location, string note, long superdrinkinfo, long drinkID)
        {
            conection.Open();
            // Alcohol is set to null here, so this overload clears any value an earlier insert or
            // update stored.
            SQLiteCommand update = new SQLiteCommand("UPDATE TblDrink SET Alcohol = null, SuperDrinkID = " + superdrinkID + ", ProdYear = " + prodYear +
                ", Age = " + age + ", DrinkAfter = " + drinkafter + ", DrinkBefore = " + drinkbefore + ", PriceNow = @pricenow" +
                ", Location = @location, Note = @note, SuperDrinkInf =" + superdrinkinfo + " WHERE DrinkID =" + drinkID, conection);
            update.Parameters.AddWithValue("@pricenow", pricenow);
            update.Parameters.AddWithValue("@location", location);
            update.Parameters.AddWithValue("@note", note);
            update.ExecuteScalar();
            conection.Close();
            return true;
        }

    }
}
