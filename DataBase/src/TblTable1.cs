/*
 * Manages two name lookup tables, drink values and producer types, both built on TblTable1, which
 * asks for an Insert taking one name and a SelectEdit with no filter. Before every Insert or
 * Update, each class reads all stored names and compares them ignoring case, and refuses the write
 * on a match. A new producer type gets an "Any" sub-type straight after its insert. Deleting a
 * producer type removes its sub-types once the base Delete has succeeded. GetProdTypeIdByName
 * turns a type name into its key, adding the type when none matches.
 */
using System;
using System.Data;

using System.Data.SQLite;

/*Abstrakt supertabel til opslagstabeller */
namespace DataBase
{
    public abstract class TblTable1 : TblSuperTable
    {
        public abstract long Insert(string value);
        public abstract DataTable SelectEdit();
        
    }

    public class TblDrinkVariousVal : TblTable1
    {
        public TblDrinkVariousVal(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            conection = c1;
            fields = new string[] { "Name" };
            key = "VariousID";
            tablename = "TblDrinkVariousVal";
        }
        public override long Insert(string name)
        {
            if (!isExisted(name))
            {
                // Only this Insert checks the state first, so an open connection is used as it is
                // instead of being opened again.
                if (conection.State != ConnectionState.Open)
                {
                    conection.Open();
                }
                SQLiteCommand insertcommand = new SQLiteCommand("INSERT INTO TblDrinkVariousVal (Name) VALUES (@name)", conection);
                insertcommand.Parameters.AddWithValue("@name", name);
                insertcommand.ExecuteScalar();
                conection.Close();
                return Identity();
            }
            // -1 means the name, ignoring case, is already stored and nothing was written.
            return -1;
        }

        public bool Update(string name, long variousID)
        {
            // The row being renamed is compared too, so giving it its own name again, or the same
            // name in different case, returns false.
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand update = new SQLiteCommand("UPDATE TblDrinkVariousVal SET Name = @name WHERE VariousID = "+ variousID, conection);
                update.Parameters.AddWithValue("@name", name);
                update.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
        }

        public override bool Reference(long key)
        {
            // Any row in TblDrinkVarious with this VariousID makes the base Delete refuse to
            // remove the value.
            string query = "SELECT * FROM TblDrinkVarious WHERE VariousID =" + key; 
            return HasInfo(query, conection);
        }
        public override DataTable SelectEdit()
        {

            string sql = "SELECT VariousID, Name FROM TblDrinkVariousVal order by Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);

            return dd;
        }

        public DataSet SortedSelectEdit()
        {

            string sql = "SELECT VariousID, Name FROM TblDrinkVariousVal order by Name COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataSet ds = new DataSet();

            adp.Fill(ds);
            // The single result table is named after the database table, instead of the default
            // name Fill gives it.
            ds.Tables[0].TableName = "TblDrinkVariousVal";
            return ds;
        }

        public bool isExisted(string name)
        {
            string sql = "SELECT name FROM TblDrinkVariousVal order by Name";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);
            string nameofvarious = "";
            for (int i = 0; i < dd.Rows.Count; i++)
            {

                // Both sides are lower-cased, so a stored "Red" matches a request for "red". A
                // null name never matches.
                nameofvarious = dd.Rows[i][0].ToString().ToLower();
                if (name != null && name.ToLower() == nameofvarious)
                {
                    return true;
                }
            }
            return false;
        }


        
    }

    public class TblProdType : TblTable1
    {

        public TblProdType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            conection = c1;
            fields = new string[] { "Type" };
            key = "ProdTypeID";
            tablename = "TblProdType";
        }
    
        public override bool Reference(long key)
        {
            // Keys 0 and 1 always count as referenced, so Delete never removes those two types.
            if ((key == 0) || (key == 1))
            {
                return true;
            }
            else
            {

                // Only sub-types other than "Any" block a delete. The "Any" rows are removed
                // afterwards by Delete.
                string query = "SELECT ProdSubTypeID FROM TblProdSubType WHERE (ProdTypeID = " + key + ") AND (ProdSubType != \"Any\" )";
                return HasInfo(query, conection);
            }
        }

        /// <summary>
        /// insert og samtidig bliver der lavet et any subtype der passer til dette producenttype
        /// </summary>
        /// <param name="prodtype"></param>
        /// <returns></returns>
        public override long Insert(string prodtype)
        {
            if (!CheckExistProdType(prodtype))
            {
                conection.Open();
                SQLiteCommand command = new SQLiteCommand("INSERT INTO TblProdType (ProdType) VALUES ( @prodtype)", conection);
                command.Parameters.AddWithValue("@prodtype", prodtype);
                command.ExecuteScalar();
                conection.Close();
                // Identity runs after the connection is closed, and the key it returns becomes the
                // parent of the "Any" sub-type.
                long head = Identity();
                TblProdSubType subType = new TblProdSubType(conection);
                // The TblProdSubType is built on the same connection, now closed, which is the
                // state its Insert needs before it opens the connection.
                subType.Insert("Any", head);
                return head;
            }
            // 0 marks a duplicate name here, where the other lookup tables use -1.
            return 0;
        }

        public bool Update(string prodtype, long prodtypeID)
        {
            // The row being edited takes part in the check, so an unchanged name returns false.
            if (!CheckExistProdType(prodtype))
            {
                conection.Open();
                SQLiteCommand command = new SQLiteCommand("UPDATE TblProdType SET ProdType = @prodtype WHERE ProdTypeID = " + prodtypeID, conection);
                command.Parameters.AddWithValue("@prodtype", prodtype);
                command.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
        }

        public override DataTable SelectEdit()
        {

            string sql = "SELECT * FROM TblProdType ORDER BY ProdType COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);

            return dd;
        }

        public DataSet SortedSelectEdit()
        {

            string sql = "SELECT * FROM TblProdType ORDER BY ProdType COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataSet ds = new DataSet();

            adp.Fill(ds);
            ds.Tables[0].TableName = "TblProdType";
            return ds;
        }

        public override bool Delete(long key)
        {
            // Sub-types are only removed after the base Delete succeeded. By then Reference has
            // shown that only "Any" rows remain, and DeleteByProdType removes those without the
            // guard in TblProdSubType.Delete.
            if (base.Delete(key))
            {
                TblProdSubType subTable = new TblProdSubType(conection);
                subTable.DeleteByProdType(key);
                return true;
            }
            else
                return false;
        }

        public bool CheckExistProdType(string name)
        {
            string sql = "SELECT * FROM TblProdType ORDER BY ProdType COLLATE MYSEQUENCE ASC";

            SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, conection);

            DataTable dd = new DataTable();

            adp.Fill(dd);
            string r = "";
            for (int i = 0; i < dd.Rows.Count; i++)
            {

                // Column index 1 is the second column of SELECT *. It is compared lower-cased with
                // the requested name, and a null name never matches.
                r = dd.Rows[i][1].ToString().ToLower();
                if (name != null && r == name.ToLower())
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Looks the name up ignoring case, as Insert's duplicate test does, and inserts it when
        /// missing; any exception yields 0, the same value Insert returns for a duplicate.
        /// </summary>
        public static long GetProdTypeIdByName(string prodType,SQLiteConnection connection)
        {
            try
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
                connection.Open();
                // COLLATE NOCASE makes the lookup ignore case for ASCII letters, in line with the
                // ToLower comparison that Insert uses.
                string sql = "SELECT * FROM TblProdType WHERE prodType=@prodType COLLATE NOCASE";

                SQLiteDataAdapter adp = new SQLiteDataAdapter(sql, connection);
                adp.SelectCommand.Parameters.AddWithValue("@prodType", prodType);

                DataTable dd = new DataTable();

                adp.Fill(dd);
                connection.Close();
                if (dd.Rows.Count != 0)
                {
                    // The first column of the first matching row is read as the key.
                    return long.Parse(dd.Rows[0][0].ToString());
                }
                else
                {
                    /* tilføj producenttypen da man bør kunne trykke på en knap for at få flere til at vælge imellem*/
                    TblProdType prodTable = new TblProdType(connection);
                    // Insert also creates the "Any" sub-type for the new type and returns the new
                    // key.
                    return prodTable.Insert(prodType);
                }
            }
            catch (Exception ex)
            {
                connection.Close();
                return 0;
            }
        }
        

    }
}
