/*
 * Writes super drinks to TblSuperDrink through the TblSuperTable base, which gets the connection,
 * key and table name from the constructor. Insert and Update pass the name and note as parameters
 * and the numeric ids inline. Insert returns the value of Identity() once the connection is
 * closed, and DeleteByDrinkType removes every super drink of one type.
 */
using System;
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblSuperDrink:TblSuperTable
    {
        public TblSuperDrink(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
            key = "SuperDrinkID";
            tablename = "TblSuperDrink";
        }
        /// <summary>
        /// Returns false for every key, so no table is checked for rows that point at a super
        /// drink.
        /// </summary>
        public override bool Reference(long key)
        {
            return false;
        }
        public long Insert(long drinktypeID, string name, string note, long drinksupertypeID)
        {
            // Opens only when the connection is not already open, unlike Update, which calls Open
            // unconditionally.
            if (conection.State != ConnectionState.Open)
                conection.Open();

            SQLiteCommand com = new SQLiteCommand("INSERT INTO TblSuperDrink (DrinkTypeID, Name, Note, DrinkSuperTypeID) VALUES ( "
                + drinktypeID + ", @name , @note, "+drinksupertypeID+")", conection);
            com.Parameters.AddWithValue("@name", name);
            com.Parameters.AddWithValue("@note", note);
            com.ExecuteScalar();
            conection.Close();
            return this.Identity();
        }
        public bool Update(long drinktypeID, string name, string note, long drinksupertypeID, long superdrinkID)
        {
            try
            {
                conection.Open();
                // The WHERE on SuperDrinkID limits the change to one row. Type, name, note and
                // super type are all overwritten together.
                SQLiteCommand com = new SQLiteCommand("UPDATE TblSuperDrink SET DrinkTypeID = " + drinktypeID + ", Name = @name"+
                 ", Note = @note, DrinkSuperTypeID = " + drinksupertypeID+" WHERE SuperDrinkID = "+superdrinkID, conection);
                com.Parameters.AddWithValue("@name", name);
                com.Parameters.AddWithValue("@note", note);
                com.ExecuteScalar();
                conection.Close();
                return true;
            }
            catch (Exception e)
            {
                    // A failed open or update closes the connection and reports false instead of
                    // throwing.
                    conection.Close();
                return false;    
            }    
        }
        public void DeleteByDrinkType(long drinkType)
        {
            conection.Open();
            // Every super drink with this DrinkTypeID is removed in one statement.
            SQLiteCommand com = new SQLiteCommand("DELETE FROM TblSuperDrink WHERE DrinkTypeID = " + drinkType, conection);
            com.ExecuteScalar();
            conection.Close();
        }
    
    }
}
