/*
 * Gives each test its own SQLite file in the temp folder, built from the schema.sql beside the
 * test binaries, along with small helpers that read it back. Fresh returns the connection already
 * closed, and Scalar opens and closes it around one statement, so code sharing the connection
 * finds it closed between calls.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// A fresh database file made from the schema.sql that ships with DataBase.
    /// </summary>
    static class Db
    {
        public static SQLiteConnection Fresh()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".db");
            var connection = new SQLiteConnection("Data Source=" + file);
            connection.Open();
            new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), connection).ExecuteNonQuery();
            connection.Close();
            return connection;
        }

        public static object Scalar(SQLiteConnection connection, string sql)
        {
            connection.Open();
            object value = new SQLiteCommand(sql, connection).ExecuteScalar();
            connection.Close();
            return value;
        }

        public static long Count(SQLiteConnection connection, string tableAndCondition)
        {
            // SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long. The argument is
            // appended after FROM, so it may carry a WHERE clause, as in "TblSDPS WHERE
            // SuperDrinkID = 1".
            return (long)Scalar(connection, "SELECT COUNT(*) FROM " + tableAndCondition);
        }

        public static string[] Column(DataTable table, string column)
        {
            // Each value goes through ToString, so a DBNull cell comes back as an empty string.
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
        }
    }
}
