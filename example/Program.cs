/*
 * Creates the SQLite database file at the path in the NORVIREXEntities connection string from
 * schema.sql. It then adds two cities, one area and one user through their DAO classes and saves
 * each DAO. Finally it prints lookups made through new DAO instances.
 */
using System;
using System.Configuration;
using System.Data.SQLite;
using DBModel;
using ShareTable.DAO;
using ShareTable.Stubs;

namespace ShareTable.Example
{
    /// <summary>
    /// The library's start: makes the SQLite stand-in database, then adds rows through the DAO
    /// classes, saves them and reads them back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The ConnectionStrings indexer gives null for a name that is not configured, so a
            // config without NORVIREXEntities fails here with a NullReferenceException.
            var setting = ConfigurationManager.ConnectionStrings["NORVIREXEntities"].ConnectionString;
            StandInDatabase.Create(new SQLiteConnectionStringBuilder(setting).DataSource, "schema.sql");

            var cities = new tsbCityDAO();
            cities.Add(new tsbCity { tsbCityID = "A", tsbCityName = "台北市" });
            cities.Add(new tsbCity { tsbCityID = "B", tsbCityName = "台中市" });
            var areas = new tsbCityAreaDAO();
            areas.Add(new tsbCityArea { tsbCityAreaNo = "100", tsbCityAreaName = "中正區" });
            var users = new sysBaseUserDAO();
            users.Add(new sysBaseUser { PK_usrNo = users.getNewNo(), usrAlias = "admin" });
            cities.Save();
            areas.Save();
            users.Save();

            // A new tsbCityDAO is made here, so the reads below do not go through the instance the
            // rows were added to.
            cities = new tsbCityDAO();
            Console.WriteLine("tsbCity 台中市 -> " + cities.getNo("台中市"));
            Console.WriteLine("tsbCity A -> " + cities.getName("A"));
            Console.WriteLine("tsbCityArea 100 -> " + new tsbCityAreaDAO().getName("100"));
            Console.WriteLine("sysBaseUser admin -> " + new sysBaseUserDAO().getData("admin").PK_usrNo + ", next " + new sysBaseUserDAO().getNewNo());
        }
    }
}
