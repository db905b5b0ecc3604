/*
 * Manages drink types in TblDrinkType through the TblTable2 base; the constructor fills in the
 * base's connection, table name, field list and key. Names must be unique regardless of case:
 * Insert and both Update overloads ask isExisted first and write nothing when the name is taken.
 * Reference asks TblSuperTable.HasInfo whether any super drink uses a type. The two select methods
 * return types sorted with the MYSEQUENCE collation and leave out the row whose key is -1.
 */
using System;
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
    public class TblDrinkType:TblTable2
    {
        public TblDrinkType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
                c1.Close();
            conection = c1;
            tablename = "TblDrinkType";
            fields = new string[1]{"Name"};
            key = "DrinkTypeID";
        }
        public override bool Reference(long key)
        {
            // A type counts as referenced when at least one TblSuperDrink row carries its
            // DrinkTypeID.
            string q = "SELECT Name FROM TblSuperDrink WHERE DrinkTypeID = " + key;
            return TblSuperTable.HasInfo(q, conection);
        }
        public override long Insert(string name, long drinksupertype)
        {
            // No key is passed, so every existing row is compared. The method returns -1 when the
            // name is taken, otherwise the value of Identity() after the insert.
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand com = new SQLiteCommand("INSERT INTO TblDrinkType (Name, DrinkSuperTypeID) VALUES (@name ,"
                    + drinksupertype + " )", conection);
                com.Parameters.AddWithValue("@name", name);
                com.ExecuteScalar();
                conection.Close();
                return Identity();
            }
            else return -1;
        }
        public bool Update(string name,long drinksupertype, long drinktypeID)
        {
            // The row being edited is left out of the check, so a type keeps its own name.
            if (!isExisted(name, drinktypeID))
            {
                conection.Open();
                SQLiteCommand com = new SQLiteCommand("UPDATE TblDrinkType SET Name = @name"
                    + ", DrinkSuperTypeID = " + drinksupertype + " WHERE DrinkTypeID = " + drinktypeID, conection);
                com.Parameters.AddWithValue("@name", name);
                com.ExecuteScalar();
                conection.Close();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Unlike the three-argument overload, this one also compares the type's own row. Setting a
        /// name equal to the current one, in any case, therefore returns false and changes nothing.
        /// </summary>
        public bool Update(string name, long drinktypeID)
        {
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand com = new SQLiteCommand("UPDATE TblDrinkType SET Name = @name"
                     + " WHERE DrinkTypeID = " + drinktypeID, conection);
                com.Parameters.AddWithValue("@name", name);
                com.ExecuteScalar();
                conection.Close();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Returns only the key and name of types under the given DrinkSuperTypeID. The MYSEQUENCE
        /// collation must be known to the connection, or SQLite rejects the query.
        /// </summary>
        public override DataTable SelectEdit(long firstkey)
        {
            DataTable dt = new DataTable();         
            string q="SELECT DrinkTypeID, Name FROM TblDrinkType WHERE DrinkSuperTypeID = "+firstkey+" AND DrinkTypeID != -1 ORDER by Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter sda = new SQLiteDataAdapter(q, conection);
            sda.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Returns all columns of every type except key -1. The filled table is named
        /// "TblDrinkType" so callers can find it by that name in the DataSet.
        /// </summary>
        public DataSet SortedSelectEdit()
        {
          string query = "SELECT * FROM TblDrinkType WHERE TblDrinkType.DrinkTypeID != -1"
              + " ORDER by Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter sda = new SQLiteDataAdapter(query, conection);
            DataSet ds = new DataSet();
            sda.Fill(ds);
            ds.Tables[0].TableName = "TblDrinkType";
            return ds;

        }
        /// <summary>
        /// Both sides are lowercased, so "Red" and "red" count as the same name. The row whose key
        /// is drinktypeID, if one is given, is not compared.
        /// </summary>
        public bool isExisted(string name, long? drinktypeID = null)
        {
            // A null name throws here, before any query runs.
            name = name.ToLower();
            // IS NOT, unlike !=, still gives true or false when the parameter is null. A null key
            // therefore leaves every row with a non-null DrinkTypeID in the comparison.
            string query = "SELECT name FROM TblDrinkType WHERE DrinkTypeID IS NOT @drinktypeID";

            SQLiteDataAdapter adap = new SQLiteDataAdapter(query, conection);
            adap.SelectCommand.Parameters.AddWithValue("@drinktypeID", drinktypeID);
            DataTable dt = new DataTable();
            adap.Fill(dt);
            string exist = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                exist = dt.Rows[i][0].ToString().ToLower();
                if (name == exist)
                    return true;
            }
            return false;
        }
    
    
    }
}
