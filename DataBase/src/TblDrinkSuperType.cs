/*
 * Inserts, renames and deletes drink super types through a SQLite connection supplied by the
 * caller, binding every value as a parameter rather than writing it into the SQL text.
 */
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    /// <summary>
    /// Drink super types, the DrinkSuperTypeID that drink types, packings and drinks carry; each
    /// method opens the connection, executes its command, closes it and returns true.
    /// </summary>
    public class TblDrinkSuperType
    {
        SQLiteConnection c;
        /// <summary>
        /// Closes an already open connection, because ADO.NET Open throws on a connection that is
        /// open and every method here starts with Open.
        /// </summary>
        public TblDrinkSuperType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            c = c1;
        }

        /// <summary>
        /// Only Name is listed in the insert, so DrinkSuperTypeID takes whatever value the table
        /// itself gives new rows.
        /// </summary>
        public bool Insert(string name)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("INSERT INTO TblDrinkSuperType (Name) VALUES (@name)", c);
            command.Parameters.AddWithValue("@name", name);
            command.ExecuteScalar();
            c.Close();
            return true;
        }
        /// <summary>
        /// Returns true whether or not a row with this id exists.
        /// </summary>
        public bool Update(string name, long drinksupertypeID)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("UPDATE TblDrinkSuperType SET Name = @name WHERE DrinkSuperTypeID = @id", c);
            command.Parameters.AddWithValue("@name", name);
            command.Parameters.AddWithValue("@id", drinksupertypeID);
            command.ExecuteScalar();
            c.Close();
            return true;
        }
        /// <summary>
        /// Removes only the super type row; rows in other tables that carry this DrinkSuperTypeID
        /// are not touched here.
        /// </summary>
        public bool Delete(long key)
        {
            c.Open();
            SQLiteCommand command = new SQLiteCommand("DELETE FROM TblDrinkSuperType WHERE DrinkSuperTypeID = @id", c);
            command.Parameters.AddWithValue("@id", key);
            command.ExecuteScalar();
            c.Close();
            return true;
        }
    }
}
