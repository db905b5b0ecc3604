/*
 * Holds three lookup tables: packings grouped under a drink super type, food matches in one flat
 * list, and producer sub-types grouped under a producer type. TblTable2 asks its subclasses for an
 * Insert and a SelectEdit that take the parent key, while TblFoodMatch follows the one-list
 * TblTable1 shape. Every class checks the stored names before an Insert or Update, and asks
 * Reference before the base Delete removes a row. TblProdSubType keeps one "Any" row per producer
 * type: Insert hands back the existing one, Delete refuses to remove it, and DeleteByProdType
 * clears all rows of a type at once.
 */
using System;
using System.Data;

using System.Data.SQLite;

namespace DataBase
{
    /*Abstrakt supertabel til opslagstabeller med mortabel og dattertabel*/
    /// <summary>
    /// Base for lookup tables whose rows belong to a parent key given as firstkey.
    /// </summary>
    public abstract class TblTable2 : TblSuperTable
    {
        public abstract long Insert(string value, long firstkey);
        public abstract DataTable SelectEdit(long firstkey);
    }



    public class TblPacking : TblTable2
    {
        public TblPacking(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            conection = c1;
            fields = new string[] { "Name" };
            key = "PackingID";
            tablename = "TblPacking";
        }
        public override long Insert(string name, long drinksupertypeID)
        {
            // The name is checked against every packing, not only those under drinksupertypeID, so
            // a name can exist only once in the whole table.
            if (!isExisted(name))
            {
                conection.Open();
                // drinksupertypeID goes into the SQL text as a number, while the name is a
                // parameter.
                SQLiteCommand insertcommand = new SQLiteCommand("INSERT INTO TblPacking (DrinkSuperTypeID, Name) VALUES ( " + drinksupertypeID + ", @name)", conection);
                insertcommand.Parameters.AddWithValue("@name", name);
                insertcommand.ExecuteScalar();
                conection.Close();
                return Identity();
            }
            // -1 means the name was already stored and nothing was inserted.
            return -1;
        }
        public bool Update(string name, long packingID)
        {
            // The row being renamed is part of the check, so keeping its current name returns
            // false.
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand update = new SQLiteCommand("UPDATE TblPacking SET Name = @name WHERE PackingID = "+ packingID, conection);
                update.Parameters.AddWithValue("@name", name);
                update.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
        }

        public override bool Reference(long key)
        {
            // A packing used by any row in TblDrinkPack is kept by the base Delete.
            string query = "SELECT DrinkID FROM TblDrinkPack WHERE PackingID = " + key;
            return HasInfo(query, conection);
        }

        public override DataTable SelectEdit(long firstkey)
        {

            // Only packings of the given drink super type are returned, in MYSEQUENCE order.
            string sql = "SELECT PackingID, Name FROM TblPacking WHERE DrinkSuperTypeID = " + firstkey + " ORDER BY Name COLLATE MYSEQUENCE ASC";
            DataTable dd = new DataTable();
            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);
            
            adp.Fill(dd);
            
            return dd;
        }

        public DataSet SortedSelectEdit()
        {

            // Unlike SelectEdit, this returns packings of every super type, with all their
            // columns.
            string sql = "SELECT * FROM TblPacking order by Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataSet ds = new DataSet();

            adp.Fill(ds);
            ds.Tables[0].TableName = "TblPacking";
            return ds;
        }

        public bool isExisted(string name)
        {
            string sql = "SELECT name FROM TblPacking order by Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);
            string nameofpack = "";
            for (int i = 0; i < dd.Rows.Count; i++)
            {

                // The comparison is exact, so "Box" and "box" count as different names, unlike the
                // lower-cased checks in TblTable1.cs. A null name never matches.
                nameofpack = dd.Rows[i][0].ToString();
                if (name == nameofpack)
                {
                    return true;
                }
            }
            return false;
        }

    }

    public class TblFoodMatch : TblTable1
    {

        public TblFoodMatch(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            conection = c1;
            fields = new string[] { "Name" };
            key = "FoodMatchID";
            tablename = "TblFoodMatch";
        }

        public override long Insert(string name)
        {
            // The check is case-sensitive, so "Fish" is added even when "fish" is stored. A
            // duplicate returns -1.
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand insertcommand = new SQLiteCommand("INSERT INTO TblFoodMatch (Name) VALUES (@name)", conection);
                insertcommand.Parameters.AddWithValue("@name", name);
                insertcommand.ExecuteScalar();
                conection.Close();
                return Identity();
            }
            return -1;
        }

        public bool Update(string name, long foodmatchID)
        {
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand update = new SQLiteCommand("UPDATE TblFoodMatch SET Name = @name WHERE FoodMatchID = " + foodmatchID, conection);
                update.Parameters.AddWithValue("@name", name);
                update.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
        }
        public override bool Reference(long key)
        {
            // A food match linked to any row in TblDrinkFood is kept by the base Delete.
            string query = "SELECT * FROM TblDrinkFood WHERE FoodMatchID =" + key;
            return HasInfo(query, conection);
        }
        public override DataTable SelectEdit()
        {

            string sql = "SELECT * FROM TblFoodMatch ORDER BY Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);

            return dd;
        }

        public DataSet SortedSelectEdit()
        {

            // Same rows and order as SelectEdit, wrapped in a DataSet whose table is named
            // TblFoodMatch.
            string sql = "SELECT * FROM TblFoodMatch order by Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataSet ds = new DataSet();

            adp.Fill(ds);
            ds.Tables[0].TableName = "TblFoodMatch";
            return ds;
        }

        public bool isExisted(string name)
        {
            string sql = "SELECT name FROM TblFoodMatch order by Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);
            string nameoffood = "";
            for (int i = 0; i < dd.Rows.Count; i++)
            {

                nameoffood = dd.Rows[i][0].ToString();
                // Exact match, as in TblPacking. A null name never matches.
                if (name == nameoffood)
                {
                    return true;
                }
            }
            return false;
        }


     
    }

    public class TblProdSubType : TblTable2
    {
        public TblProdSubType(SQLiteConnection c1)
        {
            // Unlike the other constructors, this one does not close the connection. Insert,
            // Update and DeleteByProdType call Open without checking, so they expect it closed,
            // and TblProdType passes it only after closing it.
            conection = c1;
            fields = new string[] { "Type", "SubType" };
            key = "ProdSubTypeID";
            tablename = "TblProdSubType";
        }

        public override long Insert(string prodsubtype, long prodtypeID)
        {
            // Every producer type has its own "Any", so "Any" skips the name check; a type that
            // already has one gets its existing key back.
            if ((prodsubtype == "Any") || !isExisted(prodsubtype))
            {
                if ((prodsubtype == "Any") && HasAny(prodtypeID))
                {
                    return AnyKey(prodtypeID);
                }
                else
                {
                    conection.Open();
                    SQLiteCommand command = new SQLiteCommand("INSERT INTO TblProdSubType (ProdTypeID, ProdSubType) VALUES ( " + prodtypeID + ", @prodsubtype)", conection);
                    command.Parameters.AddWithValue("@prodsubtype", prodsubtype);
                    command.ExecuteScalar();
                    conection.Close();
                    return Identity();
                }
            }
            // -1 when a name other than "Any" is already stored under any producer type. The check
            // ignores case, so "any" as a new name also returns -1, because every type's "Any" row
            // matches.
            return -1;
        }

        public bool Update(string prodsubtype, long prodtypeID, long prodsubtypeID)
        {
            // The row being edited is left out of the check, so a sub-type keeps its own name.
            if (!isExisted(prodsubtype, prodsubtypeID))
            {
                conection.Open();
                // This overload can move the sub-type to another producer type as well as rename
                // it.
                SQLiteCommand command = new SQLiteCommand("UPDATE TblProdSubType SET ProdTypeID = " + prodtypeID + ", ProdSubType = @prodsubtype WHERE ProdSubTypeID = " + prodsubtypeID, conection);
                command.Parameters.AddWithValue("@prodsubtype", prodsubtype);
                command.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
        }

        public bool Update(string prodsubtype, long prodsubtypeID)
        {
            // Without a key, the check includes the edited row itself, so resubmitting the current
            // name, in any case, returns false.
            if (!isExisted(prodsubtype))
            {
                conection.Open();
                SQLiteCommand command = new SQLiteCommand("UPDATE TblProdSubType SET  ProdSubType = @prodsubtype WHERE ProdSubTypeID = " + prodsubtypeID, conection);
                command.Parameters.AddWithValue("@prodsubtype", prodsubtype);
                command.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
        }

        public bool isExisted(string prodsubtype, long? prodsubtypeID = null)
        {
            // Throws on a null name, unlike the other isExisted methods which treat null as new.
            // The row whose key is prodsubtypeID, if one is given, is not compared.
            prodsubtype = prodsubtype.ToLower();
            string sql = "SELECT ProdSubType FROM TblProdSubType WHERE ProdSubTypeID IS NOT @prodsubtypeID order by ProdSubType COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);
            adp.SelectCommand.Parameters.AddWithValue("@prodsubtypeID", prodsubtypeID);

            DataTable dd = new DataTable();

            adp.Fill(dd);
            string sub = "";
            for (int i = 0; i < dd.Rows.Count; i++)
            {

                // Stored names are lower-cased too, so "Dry" and "dry" are treated as the same
                // sub-type.
                sub = dd.Rows[i][0].ToString().ToLower();
                if (prodsubtype == sub)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// henter prodsubtype ud fra prodtypeID
        /// </summary>
        /// <param name="prodtype"></param>
        /// <returns></returns>
        public override DataTable SelectEdit(long prodtype)
        {

            // The join puts the producer type's name beside each sub-type, for sub-types of that
            // type only.
            string sql = "SELECT TblProdSubType.ProdSubTypeID, TblProdType.ProdType, TblProdSubType.ProdSubType " +
            "FROM TblProdSubType INNER JOIN TblProdType ON  TblProdSubType.ProdTypeID = TblProdType.ProdTypeID " +
            "WHERE TblProdType.ProdTypeID = " + prodtype + " ORDER BY TblProdSubType.ProdSubType COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);

            return dd;
        }

        public override bool Reference(long key)
        {
            // A sub-type linked to any row in TblProdPSType is kept by the base Delete.
            string query = "SELECT ProdSuppID FROM TblProdPSType WHERE ProdSubTypeID = " + key; 
            return HasInfo(query, conection);
        }

        public bool DeleteByProdType(long key)
        {
            conection.Open();
            // Every sub-type of the producer type is removed, "Any" included, with no Reference
            // check. TblProdType.Delete calls this after its own base Delete has succeeded.
            SQLiteCommand deletecommand = new SQLiteCommand("DELETE FROM " + tablename + " WHERE ProdTypeID = " + key, conection);
            deletecommand.ExecuteScalar();
            conection.Close();
            return true;
        }

        

        public bool HasAny(long prodtypeID)
        {
            string query = "SELECT ProdSubType FROM TblProdSubType WHERE ProdTypeID = " + prodtypeID;
            SQLiteDataAdapter adp = new SQLiteDataAdapter(query, conection);
            DataTable dd = new DataTable();
            adp.Fill(dd);
            foreach (DataRow rd in dd.Rows)
            {
                // The match is exact and case-sensitive, so a row stored as "any" does not count.
                if (rd[0].ToString() == "Any")
                {
                    return true;
                }
            }
            return false;
        }

        public long AnyKey(long prodtype)
        {
            // Only the first matching row's key is returned. The result is -1 when there is no
            // match or its value does not parse as a long.
            string query = "SELECT ProdSubTypeID FROM TblProdSubType WHERE (ProdSubType = \"Any\") AND (ProdTypeID = " + prodtype + ")";
            SQLiteDataAdapter adp = new SQLiteDataAdapter(query, conection);
            DataTable dd = new DataTable();
            adp.Fill(dd);
            if (dd.Rows.Count != 0)
            {
                try
                {
                    return long.Parse(dd.Rows[0][0].ToString());
                }
                catch (Exception ex)
                {
                    return -1;
                }
            }
            return -1;
        }

        public override bool Delete(long key)
        {
            string query = "SELECT ProdSubType FROM TblProdSubType WHERE ProdSubTypeID = " + key;
            DataTable dd = new DataTable();
            SQLiteDataAdapter adp = new SQLiteDataAdapter(query, conection);
            adp.Fill(dd);
            // A row named exactly "Any" is never deleted here, so each producer type keeps that
            // sub-type. Other rows go through the Reference check in the base Delete.
            if (dd.Rows.Count != 0 && dd.Rows[0][0].ToString() == "Any")
            {
                return false;
            }
            else
                return base.Delete(key);
        }

    }
}
