/*
 * Adds line-ordering helpers to a table base class, reading the LineNo of the last row SelectEdit
 * returns and writing a new LineOrder to one row matched on the table's key column.
 */
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public abstract class OrderTable1 : TblTable1, IOrderable
    {
        public abstract long Insert(string value, long lineNo);

        public long GetLastLineNo()
        {
            DataTable dt = SelectEdit();
            // The last row SelectEdit returns supplies the value, and with no rows the method
            // returns 0.
            if (dt.Rows.Count > 0)
                return long.Parse(dt.Rows[dt.Rows.Count - 1]["LineNo"].ToString());
            return 0;
        }
        public void UpdateLineNo(long id, long lineNo)
        {
            conection.Open();
            SQLiteCommand com = new SQLiteCommand("UPDATE " + tablename + " SET LineOrder = @lineNo WHERE " + key + " = @id", conection);
            com.Parameters.AddWithValue("@lineNo", lineNo);
            com.Parameters.AddWithValue("@id", id);
            com.ExecuteScalar();
            conection.Close();
        }

    }
}
