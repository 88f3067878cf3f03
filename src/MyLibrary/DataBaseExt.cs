using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;

namespace MyLibrary
{
    public static class DataBaseExt
    {
        /// <summary>
        /// Runs the SQL text on SQL Server, on the store connection of the entity model (the
        /// NORVIREXEntities connection string), with the parameters that are not null, and returns
        /// the first result set (an empty table for a statement that returns none).
        /// </summary>
        public static DataTable SelectQueryData(string sql, SqlParameter[] parameters)
        {
            var connectionString = new EntityConnectionStringBuilder(ConfigExt.GetConnectionString("NORVIREXEntities")).ProviderConnectionString;
            var dt = new DataTable();
            using (var conn = new SqlConnection(connectionString))
            using (var cmd = new SqlCommand(sql, conn))
            {
                foreach (var parameter in parameters)
                {
                    if (parameter != null) cmd.Parameters.Add(parameter);
                }
                new SqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
    }
}
