/*
 * Registers a SQLite collation named MYSEQUENCE that orders text case-insensitively through
 * String.Compare with ignoreCase set.
 */
using System;
using System.Data.SQLite;

namespace DataBase
{
    [SQLiteFunction(Name = "MYSEQUENCE", FuncType = FunctionType.Collation)]
    class MySequence : SQLiteFunction
    {
        public override int Compare(string param1, string param2)
        {
            return String.Compare(param1, param2, true);
        }
    }
}
