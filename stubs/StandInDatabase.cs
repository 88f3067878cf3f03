// Stand-in for SQL Server: makes a fresh SQLite database file from the entity model's schema.sql.
using System;
using System.Data.SQLite;
using System.IO;

namespace ShareTable.Stubs
{
    public static class StandInDatabase
    {
        /// <summary>
        /// Deletes the file if it is there and creates every table of the schema in a new one.
        /// </summary>
        public static void Create(string databaseFile, string schemaFile)
        {
            SQLiteStandInConfiguration.Use();
            if (File.Exists(databaseFile))
            {
                File.Delete(databaseFile);
            }
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            {
                connection.Open();
                foreach (var statement in File.ReadAllText(schemaFile).Split(';'))
                {
                    if (string.IsNullOrWhiteSpace(statement)) continue;
                    using (var command = new SQLiteCommand(statement, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
