// Stand-in for SQL Server: Entity Framework 6 set up to run the entity model on SQLite
// (System.Data.SQLite.EF6), for the tests and the example. A site on SQL Server does not use it.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace ShareTable.Stubs
{
    public class SQLiteStandInConfiguration : DbConfiguration
    {
        private static bool _set;

        public SQLiteStandInConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(new FactoryResolver());
        }

        /// <summary>
        /// Sets this configuration once, before the first context is made.
        /// </summary>
        public static void Use()
        {
            if (!_set)
            {
                DbConfiguration.SetConfiguration(new SQLiteStandInConfiguration());
                _set = true;
            }
        }

        // The netstandard SQLiteConnection names no factory of its own.
        private class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
