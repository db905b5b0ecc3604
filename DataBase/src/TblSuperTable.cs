/*
 * Base for the table classes. Subclass constructors fill in the table name, key column, field list
 * and connection, and the shared methods build their SQL from those. Delete asks the subclass's
 * Reference before removing a row, and Identity reads back a key after an insert.
 */
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public abstract class TblSuperTable
    {
        protected string[] fields;				// navnet på tabellens felter 
        protected string tablename;    			// navnet på tabellen
        protected string key;					// key feltets navn
        protected SQLiteConnection conection;

        // MYSEQUENCE is registered before any subclass runs a query, whatever the caller loaded or
        // opened first.
        static TblSuperTable()
        {
            SQLiteFunction.RegisterFunction(typeof(MySequence));
        }

        protected long Identity()
        {
            string getID = "SELECT " + key + " FROM \"" + tablename + "\"";
            DataTable getIDtable = new DataTable();
            SQLiteDataAdapter getIDadp = new SQLiteDataAdapter(getID,conection);
            getIDadp.Fill(getIDtable);
            if (getIDtable.Rows.Count != 0)
            {
                // Takes the key from the last row the unordered SELECT returns. With keys 1, 2 and
                // 5 read in that order it gives 5, and an empty table gives -1.
                return (long)getIDtable.Rows[getIDtable.Rows.Count-1][0];
            }
            return -1;
        }

        public string[] Fields
        {
            get
            {
                return fields;
            }
        }
        public abstract bool Reference(long key);
        public virtual bool Delete(long key)
        {
            bool delete = true;
            // Starting from a closed connection keeps the Open call below from meeting one that is
            // already open.
            if (conection.State == ConnectionState.Open)
            {
                conection.Close();
            }
            conection.Open();
            SQLiteCommand deletecommand = new SQLiteCommand("DELETE FROM " + tablename + " WHERE " + this.key + " = " + key, conection);
            if (!Reference(key))
            {
                // The check allows for a Reference override that closed the connection.
                if (conection.State == ConnectionState.Closed)
                {
                    conection.Open();
                }   
                deletecommand.ExecuteScalar();
            }
            else
            {
                delete = false;
            }
            conection.Close();
            return delete;
        }

        public virtual bool Delete(string name)
        {
            return true;
        }
        

         public static bool HasInfo(string query, SQLiteConnection conection)
        {
             SQLiteDataAdapter adp = new SQLiteDataAdapter(query, conection);
             DataTable dt = new DataTable();
             adp.Fill(dt);
             // True when the query returns at least one row.
             return !(dt.Rows.Count == 0);
        }
    }
}
