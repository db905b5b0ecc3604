/*
 * Abstract table base whose subclasses insert and select rows by two keys.
 */
using System.Data.SQLite;
using System.Data;

namespace DataBase
{
	public abstract class TblTable3:TblSuperTable
	{
		public abstract long Insert(string value, long firstkey, long secondkey );
		public abstract DataTable SelectEdit(long firstkey, long secondkey);
	}
}
