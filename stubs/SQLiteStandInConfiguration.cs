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
                SQLiteFunction.RegisterFunction(typeof(CharIndex));
                _set = true;
            }
        }

        // EF turns string.Contains into CHARINDEX(pattern, text) > 0. SQLite.Interop's own
        // CHARINDEX compares only the first byte of each UTF-8 character, so 開 would match 關;
        // this one compares the text ordinal, as SQL Server finds it.
        [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class CharIndex : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[1] is DBNull)
                    return DBNull.Value;
                return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.Ordinal) + 1;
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
