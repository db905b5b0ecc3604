/*
 * Maintains supplier subtypes, rows of TblSuppSubType holding a name, through the connection,
 * field list, key column and table name that the constructor hands to the TblTable1 base. Inserts
 * and renames are refused when another row already has the same name; the names are loaded and
 * compared in C# with exact string equality. Deletion needs the base Delete to return true and no
 * TblSupplierType row to use the subtype. Listings sort by name under the MYSEQUENCE collation.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace DataBase
{
    public class TblSuppSubType : TblTable1
    {


        /// <summary>
        /// Fills the inherited members with this table's name, its key column SubTypeID and Name as
        /// its only field.
        /// </summary>
        public TblSuppSubType(SQLiteConnection c1)
        {
            if (c1.State == ConnectionState.Open)
            {
                c1.Close();
            }
            this.conection = c1;
            this.fields = new string[]{"Name"};
            this.key = "SubTypeID";
            this.tablename = "TblSuppSubType";
          
        }

        /// <summary>
        /// Returns true when any TblSupplierType row carries this SubTypeID.
        /// </summary>
        public override bool Reference(long key)
        {
            string sql = "SELECT SubTypeID FROM TblSupplierType WHERE (SubTypeID = " + key + ")";
            if (TblSuperTable.HasInfo(sql, conection))
                return true;
           return false;       
        }
         
        /// <summary>
        /// Returns the value of Identity() after a successful insert, and 0 when the name is
        /// already taken.
        /// </summary>
        public override long Insert(string name)
        {
            if (!isExisted(name))
            {
                conection.Open();
                SQLiteCommand command = new SQLiteCommand("INSERT INTO TblSuppSubType (Name) VALUES (@name)", conection);
                command.Parameters.AddWithValue("@name", name);
                command.ExecuteScalar();
                conection.Close();
                return Identity();
            }
            else
                return 0;
        }
        /// <summary>
        /// Returns false when a different subtype already holds the name. Keeping a row's own name
        /// passes, because the check skips this id. Example: renaming 2 to the name of 5 returns
        /// false, while renaming 2 to its current name returns true.
        /// </summary>
        public bool Update(string name, long subtypeid)
        {
            if (!CheckExistSupType(name,subtypeid))
            {
                conection.Open();
                SQLiteCommand command = new SQLiteCommand("UPDATE TblSuppSubType SET Name = @name WHERE SubTypeID = " + subtypeid, conection);
                command.Parameters.AddWithValue("@name", name);
                command.ExecuteScalar();
                conection.Close();
                return true;
            }
            return false;
           
        }
        public override DataTable SelectEdit()
        {
            string sql = "SELECT SubTypeID, Name FROM TblSuppSubType ORDER BY Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, conection);
            DataSet data = new DataSet();
            da.Fill(data);
            data.Tables[0].TableName = tablename;
            return data.Tables[0];
        }
        public DataSet SortedSelectEdit()
        {
            string sql = "SELECT * FROM TblSuppSubType ORDER BY Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, conection);
            DataSet data = new DataSet();
            da.Fill(data);
            data.Tables[0].TableName = tablename;
            
            return data;
        }
        /// <summary>
        /// The base Delete runs first and must return true. The row is then removed only when no
        /// supplier type references it, and a failure of this second delete closes the connection
        /// and gives false.
        /// </summary>
        public override bool Delete(long key)
        {
            if (base.Delete(key))
               if (!Reference(key))
               {

                   try
                   {
                       string deleteOrder = "DELETE FROM TblSuppSubType WHERE SubTypeID = " + key;
                       SQLiteCommand deleterow = new SQLiteCommand(deleteOrder);
                       conection.Open();
                       deleterow.Connection = conection;
                       deleterow.ExecuteNonQuery();
                       conection.Close();                   
                   }
                   catch (Exception exc)
                   {
                       conection.Close();
                       return false;
                   }
                   return true;               
               }
            return false;
        }
        /// <summary>
        /// Loads every other subtype and compares names case-sensitively with Equals; the ORDER BY
        /// does not change the answer.
        /// </summary>
        public bool CheckExistSupType(string name, long subtypeid)
        {
            string sql = "SELECT * FROM TblSuppSubType WHERE SubTypeID != "+subtypeid+" ORDER BY Name COLLATE MYSEQUENCE ASC";
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, conection);
            DataTable data = new DataTable();
            da.Fill(data);
            string nametemp = "";            
            for (int i = 0; i < data.Rows.Count; i++)
            {
                nametemp = data.Rows[i]["Name"].ToString();
                if (nametemp.Equals(name))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Reads all names and returns true on the first exact match. Unlike CheckExistSupType, no
        /// id is excluded.
        /// </summary>
        public bool isExisted(string name)
        {          
            string sql = "SELECT Name FROM TblSuppSubType";
            SQLiteDataAdapter da = new SQLiteDataAdapter(sql, conection);
            DataTable data = new DataTable();
            da.Fill(data);
            string nametemp = "";
            for (int i = 0; i < data.Rows.Count; i++)
            {
                nametemp = data.Rows[i][0].ToString();
                if (name == nametemp)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Static, so it works on any connection without an instance. Returns the first column of
        /// the first row with this name, parsed as a long; no matching row or any error gives 0.
        /// </summary>
        public static long GetSupSubTypeIDByName(string name, SQLiteConnection connection)
        {
            try
            {
                connection.Open();
                string strQry = "SELECT * FROM TblSuppSubType WHERE Name = @name";
                SQLiteDataAdapter da = new SQLiteDataAdapter(strQry, connection);
                da.SelectCommand.Parameters.AddWithValue("@name", name);
                DataTable dt = new DataTable();
                da.Fill(dt); 
                connection.Close();
                if (dt.Rows.Count!=0)
                    return long.Parse(dt.Rows[0][0].ToString());
                

            }
            catch (Exception e) 
            {
                connection.Close();
                return 0;
            }
            return 0;
        }
         
      
    }
} 
