using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    /// <summary>
    /// These methods build commands but never execute them, and always return true. Calling them
    /// changes nothing in the database.
    /// </summary>
    public class TblDrinkSuperType
    {
        SQLiteConnection c;
        public TblDrinkSuperType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            c = c1;
        }

        public bool Insert(string name)
        {
            // The name goes into the SQL unquoted, so this text is not a valid literal for
            // ordinary names.
            SQLiteCommand comUpdate2 = new SQLiteCommand("INSERT INTO TblDrinkSuperType (Name) VALUES (" + name + ")", c);
            
            return true;
        }
        public bool Update(string name, long drinksupertypeID)
        {
            SQLiteCommand comUpdate2 = new SQLiteCommand("UPDATE TblDrinkSuperType SET Name = " + name + " WHERE DrinkSuperTypeID = " + drinksupertypeID, c);
            return true;
        }
        public bool Delete(long key)
        {
            SQLiteCommand comUpdate2 = new SQLiteCommand("DELETE FROM TblDrinkSuperType WHERE ", c);
            return true;
        }
    }
}
