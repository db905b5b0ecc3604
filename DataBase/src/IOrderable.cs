namespace DataBase
{
    /// <summary>
    /// A table whose rows carry a line number that sets their order.
    /// </summary>
    public interface IOrderable
    {
        long Insert(string value, long lineNo);
        long GetLastLineNo();
        void UpdateLineNo(long id, long lineNo);
    }
}
