using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using DataBase;

namespace DataBaseExample
{
    /// <summary>
    /// Does a caller's part: opens cellar.db, made from schema.sql when it does not exist yet, adds
    /// each country named on the command line and prints the sorted list.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            SQLiteConnection connection = OpenCellar("cellar.db");
            AddCountries(connection, args);
        }

        static SQLiteConnection OpenCellar(string file)
        {
            bool isNew = !File.Exists(file);
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + file);
            connection.Open();
            if (isNew)
            {
                string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
                new SQLiteCommand(schema, connection).ExecuteNonQuery();
            }
            return connection;
        }

        static void AddCountries(SQLiteConnection connection, string[] names)
        {
            TblCountry countries = new TblCountry(connection);
            foreach (string name in names)
            {
                if (countries.Insert(name) == 0)
                    Console.WriteLine(name + " is already there.");
            }
            foreach (DataRow row in countries.SelectEdit().Rows)
                Console.WriteLine(row["Name"]);
        }
    }
}
