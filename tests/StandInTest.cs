using System.Configuration;
using System.Data.SQLite;
using ShareTable.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShareTable.Tests
{
    /// <summary>
    /// Each test starts on a fresh SQLite database made from schema.sql, at the configured path.
    /// </summary>
    public abstract class StandInTest
    {
        protected StandInTest()
        {
            var setting = ConfigurationManager.ConnectionStrings["NORVIREXEntities"].ConnectionString;
            StandInDatabase.Create(new SQLiteConnectionStringBuilder(setting).DataSource, "schema.sql");
        }
    }
}
