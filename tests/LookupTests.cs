/*
 * Checks the base DAO query helpers and the small code-table DAOs, writing through one instance
 * and reading through fresh ones. Name and number lookups are expected to return an empty string
 * when nothing matches, while getData returns null. Del is expected to accept a null entity
 * without failing. One test reads the SQL log file to check that both raw and LINQ-generated
 * statements are written with their parameters.
 */
using System.IO;
using System.Linq;
using DBModel;
using ShareTable.DAO;
using Xunit;

namespace ShareTable.Tests
{
    public class LookupTests : StandInTest
    {
        [Fact]
        public void BaseDAO_CountExecQueryAndSharedModel()
        {
            var cities = new tsbCityDAO();
            cities.Add(new tsbCity { tsbCityID = "A", tsbCityName = "台北市" });
            cities.Add(new tsbCity { tsbCityID = "B", tsbCityName = "台中市" });
            cities.Save();
            // Count runs the given SELECT and returns its row count; a query matching nothing
            // gives 0.
            Assert.Equal(2, cities.Count("SELECT tsbCityID FROM tsbCity"));
            Assert.Equal(0, cities.Count("SELECT tsbCityID FROM tsbCity WHERE tsbCityID = 'X'"));
            // ExecQuery maps the single column of each result row to the type argument.
            Assert.Equal(new[] { "B" }, cities.ExecQuery<string>("SELECT tsbCityID FROM tsbCity WHERE tsbCityName = '台中市'").ToArray());

            // A DAO built on another's model: what one adds, the other saves and reads.
            var accounts = new actMainDAO();
            var files = new fileDetailDAO(accounts);
            accounts.Add(new actMain { acmYear = 113, acmNo = 7 });
            accounts.EntitiesModel.fileDetail.AddObject(new fileDetail { fimPK = "F1", fidDNo = 1 });
            accounts.EntitiesModel.fileDetail.AddObject(new fileDetail { fimPK = "F1", fidDNo = 2 });
            // Save is called on files, yet the actMain row and both file details are found
            // afterwards through fresh DAOs.
            files.Save();
            Assert.NotNull(new actMainDAO().getData(113, 7));
            Assert.Null(new actMainDAO().getData(113, 8));
            // GetList takes the file key and returns both detail numbers under F1.
            Assert.Equal(2, new fileDetailDAO().GetList("F1").Count);
            Assert.Empty(files.GetList("F2"));
        }

        [Fact]
        public void SqlLog_HoldsRawAndLinqStatementsWithParameters()
        {
            // The log path is relative to the working directory; deleting it first keeps
            // statements from earlier tests out of the checks.
            File.Delete("ShareTable.Tests.sql.log");
            var dao = new codOutlayCodeDAO();
            dao.Count("SELECT oulOutlayCode FROM codOutlayCode");
            dao.getList(113);
            var log = File.ReadAllText("ShareTable.Tests.sql.log");
            // Count wraps the given query as a derived table aliased A and selects COUNT(*) from
            // it.
            Assert.Contains("SELECT COUNT(*) as count FROM (SELECT oulOutlayCode FROM codOutlayCode) A", log);
            // getList(113) goes through LINQ, and its parameter is logged as a declared
            // NVARCHAR(1000) set to N'113'.
            Assert.Contains("DECLARE @p__linq__0 AS NVARCHAR(1000)", log);
            Assert.Contains("SET @p__linq__0 = N'113'", log);
            Assert.Contains("FROM [codOutlayCode]", log);
        }

        [Fact]
        public void CityAndAreaLookups_BothWays()
        {
            var cities = new tsbCityDAO();
            cities.Add(new tsbCity { tsbCityID = "A", tsbCityName = "台北市" });
            cities.Add(new tsbCity { tsbCityID = "B", tsbCityName = "台中市" });
            var areas = new tsbCityAreaDAO();
            areas.Add(new tsbCityArea { tsbCityAreaNo = "100", tsbCityAreaName = "中正區" });
            areas.Add(new tsbCityArea { tsbCityAreaNo = "400", tsbCityAreaName = "中區" });
            cities.Save();
            areas.Save();

            cities = new tsbCityDAO();
            // getNo maps a name to its ID and getName maps back; both give an empty string when
            // nothing matches.
            Assert.Equal("B", cities.getNo("台中市"));
            Assert.Equal("台北市", cities.getName("A"));
            Assert.Equal("", cities.getNo("高雄市"));
            Assert.Equal("", cities.getName("Z"));
            areas = new tsbCityAreaDAO();
            Assert.Equal("400", areas.getNo("中區"));
            Assert.Equal("中正區", areas.getName("100"));
            Assert.Equal("", areas.getName("999"));

            // Del(null) must not throw and must not stop the real delete after it from being
            // saved.
            cities.Del(null);
            cities.Del(cities.EntitiesModel.tsbCity.First(c => c.tsbCityID == "A"));
            cities.Save();
            Assert.Equal("", new tsbCityDAO().getName("A"));
        }

        [Fact]
        public void PayeePropertyAndRoleNames()
        {
            var properties = new tsbPayeePropertyDAO();
            properties.Add(new tsbPayeeProperty { tsbPayeePropertyNo = "1", tsbPayeePropertyName = "公所" });
            properties.Add(new tsbPayeeProperty { tsbPayeePropertyNo = "2", tsbPayeePropertyName = "團體" });
            var roles = new tsbPayeeRoleDAO();
            roles.Add(new tsbPayeeRole { tsbPayeeRoleNo = "1", tsbPayeeRoleName = "受款人" });
            roles.Add(new tsbPayeeRole { tsbPayeeRoleNo = "2", tsbPayeeRoleName = "代領人" });
            properties.Save();
            roles.Save();

            // Property and role names follow the same pattern: the stored name, or an empty string
            // for an unknown number.
            Assert.Equal("團體", new tsbPayeePropertyDAO().getName("2"));
            Assert.Equal("", new tsbPayeePropertyDAO().getName("9"));
            Assert.Equal("代領人", new tsbPayeeRoleDAO().getName("2"));
            Assert.Equal("", new tsbPayeeRoleDAO().getName("9"));
        }

        [Fact]
        public void UserByAliasAndNewNumber()
        {
            var users = new sysBaseUserDAO();
            // An empty table gives 1. After 1 and 5 are stored it gives 6, the largest number plus
            // one rather than the count plus one. Once 5 is deleted it drops back to 2.
            Assert.Equal(1, users.getNewNo());
            users.Add(new sysBaseUser { PK_usrNo = 1, usrAlias = "amy" });
            users.Add(new sysBaseUser { PK_usrNo = 5, usrAlias = "bob" });
            users.Save();

            users = new sysBaseUserDAO();
            Assert.Equal(6, users.getNewNo());
            Assert.Equal(5, users.getData("bob").PK_usrNo);
            Assert.Null(users.getData("carl"));
            // Deleting the null result for the unknown alias carl is accepted.
            users.Del(users.getData("bob"));
            users.Del(users.getData("carl"));
            users.Save();
            Assert.Equal(2, new sysBaseUserDAO().getNewNo());
        }

        [Fact]
        public void PrePayNumbersPerDecision()
        {
            var prePays = new tsbPrePayDAO();
            // Within key 113/1/1 the numbers 1 and 3 give 4. The 9 stored under application 2 is
            // not counted, and key (113, 1, 2) matches no row, so it starts at 1.
            Assert.Equal(1, prePays.getNewNo(113, 1, 1));
            prePays.Add(new tsbPrePay { tsbYear = 113, tsbApplyNo = 1, tsbDecideNo = 1, tsbPrePayYear = 113, tsbPrePayNo = 1 });
            prePays.Add(new tsbPrePay { tsbYear = 113, tsbApplyNo = 1, tsbDecideNo = 1, tsbPrePayYear = 113, tsbPrePayNo = 3 });
            prePays.Add(new tsbPrePay { tsbYear = 113, tsbApplyNo = 2, tsbDecideNo = 1, tsbPrePayYear = 113, tsbPrePayNo = 9 });
            prePays.Save();

            prePays = new tsbPrePayDAO();
            Assert.Equal(4, prePays.getNewNo(113, 1, 1));
            Assert.Equal(1, prePays.getNewNo(113, 1, 2));
            // The key order is year, application, decision, pre-pay year and pre-pay number.
            Assert.NotNull(prePays.getData(113, 2, 1, 113, 9));
            Assert.Null(prePays.getData(113, 2, 1, 113, 1));
        }

        [Fact]
        public void OpenEstimateSettingPerYear()
        {
            var settings = new tsbOpenEstimateSettingDAO();
            settings.Add(new tsbOpenEstimateSetting { tsbYear = 112 });
            settings.Add(new tsbOpenEstimateSetting { tsbYear = 113 });
            settings.Save();

            settings = new tsbOpenEstimateSettingDAO();
            Assert.Null(settings.getData(114));
            // Deleting 113 leaves the 112 setting in place.
            settings.Del(settings.getData(113));
            settings.Save();
            Assert.Null(new tsbOpenEstimateSettingDAO().getData(113));
            Assert.NotNull(new tsbOpenEstimateSettingDAO().getData(112));
        }
    }
}
