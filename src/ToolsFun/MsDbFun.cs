using System.Data.SqlClient;

namespace ToolsFun
{
    /// <summary>
    /// SQL Server 編號: numbers per year kept in a counter table named
    /// {table}_{yearColumn}_{noColumn}_Inc, with the columns yearColumn and noColumn (the last
    /// number given for that year).
    /// </summary>
    public static class MsDbFun
    {
        /// <summary>
        /// Takes the next number of a year, on the caller's connection and transaction: the year's
        /// counter (started from the table's highest number of that year when it has no row yet)
        /// goes up by pIncrement, and the new value is returned. With pReadOnly the next number is
        /// only read and the counter stays as it is.
        /// </summary>
        public static int GetDbTableYearInc(string pTable, string pYearColumn, int pYear, string pNoColumn, int pIncrement, bool pReadOnly, ref SqlConnection pConn, ref SqlTransaction pTran)
        {
            var counter = string.Format("[{0}_{1}_{2}_Inc]", pTable, pYearColumn, pNoColumn);
            var lastNo = string.Format("ISNULL((SELECT [{2}] FROM {3} WHERE [{1}] = @Year), (SELECT ISNULL(MAX([{2}]), 0) FROM [{0}] WHERE [{1}] = @Year))", pTable, pYearColumn, pNoColumn, counter);
            var sql = pReadOnly
                ? "SELECT " + lastNo + " + @Increment"
                : string.Format(@"
IF NOT EXISTS (SELECT 1 FROM {3} WITH (UPDLOCK, HOLDLOCK) WHERE [{1}] = @Year)
    INSERT INTO {3} ([{1}], [{2}]) SELECT @Year, ISNULL(MAX([{2}]), 0) FROM [{0}] WHERE [{1}] = @Year;
UPDATE {3} SET [{2}] = [{2}] + @Increment OUTPUT inserted.[{2}] WHERE [{1}] = @Year;", pTable, pYearColumn, pNoColumn, counter);
            using (var cmd = new SqlCommand(sql, pConn, pTran))
            {
                cmd.Parameters.AddWithValue("@Year", pYear);
                cmd.Parameters.AddWithValue("@Increment", pIncrement);
                return System.Convert.ToInt32(cmd.ExecuteScalar());
            }
        }
    }
}
