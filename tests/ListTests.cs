/*
 * Checks the list, count and view queries of DAOs that join a decided subsidy line to its
 * application, decision, payee, outlay, plan and department rows. xUnit builds a new instance for
 * each test method, so the constructor seeds the shared applications, decisions and lines before
 * every test. Each test then adds its own rows through one DAO and saves. It reads back through a
 * fresh DAO, so results come from the stored data and not from objects the first instance still
 * tracks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;
using ShareTable.DAO;
using Xunit;

namespace ShareTable.Tests
{
    /// <summary>
    /// The base constructor runs before this class's constructor, so the seeding below writes into
    /// the database it has just created.
    /// </summary>
    public class ListTests : StandInTest
    {
        // Three decided lines: case 113/1 has lines 1 and 2, case 113/2 has line 1; 112/1 is another year.
        public ListTests()
        {
            // Lookup, decision and line rows go straight into the same entity model as the
            // applications, so the single Save at the end writes all of them together.
            var dao = new tsbApplyDAO();
            var m = dao.EntitiesModel;
            m.codDepartName.AddObject(new codDepartName { dptCode = "U1", dptName = "社會司" });
            m.codOutlayCode.AddObject(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "5101", oulOutlayName = "補助" });
            m.codPlanCode.AddObject(new codPlanCode { codCodeVer = 113, plnPlanCode = "A01", plnPlanName = "福利計畫" });
            m.tsbPayee.AddObject(new tsbPayee { tsbPayeeNo = "P1", tsbPayeeName = "甲協會", tsbPayeeKind = "2" });
            m.sysBaseUser.AddObject(new sysBaseUser { PK_usrNo = 1, usrAlias = "amy", usrName = "王美" });
            // Each entry yields an application and its decision number 1. The application number
            // is also appended to the subsidy name, giving 關懷1 and 關懷2, which the inspect test
            // filters on.
            foreach (var c in new[] { new { y = (short)113, a = 1, w = "11300001" }, new { y = (short)113, a = 2, w = "11300002" }, new { y = (short)112, a = 1, w = "11200001" } })
            {
                dao.Add(new tsbApply { tsbYear = c.y, tsbApplyNo = c.a, tsbBgtYear = 113, tsbApplyWordNum = c.w, tsbPlanCode = "A01", tsbTrustSubsidyName = "關懷" + c.a });
                m.tsbDecide.AddObject(new tsbDecide { tsbYear = c.y, tsbApplyNo = c.a, tsbDecideNo = 1, tsbWorkUnitNo = "U1", tsbWorkUserNo = "amy", tsbDecideDate = new DateTime(2024, 3, c.a) });
            }
            // The decided amounts 100, 200, 300 and 400 are unique, so an asserted money value
            // identifies which seeded line a row came from.
            AddLine(m, 113, 1, 1, 100);
            AddLine(m, 113, 1, 2, 200);
            AddLine(m, 113, 2, 1, 300);
            AddLine(m, 112, 1, 1, 400);
            dao.Save();
        }

        /// <summary>
        /// Writes one apply line and its matching decision line, with decision number 1 and
        /// decision sequence 1. The apply amount is one more than the decided amount, so a result
        /// equal to the given money shows it was read from the decision line.
        /// </summary>
        private static void AddLine(NORVIREXEntities m, short year, int applyNo, int seq, decimal money)
        {
            m.tsbApplyDtl.AddObject(new tsbApplyDtl { tsbYear = year, tsbApplyNo = applyNo, tsbApplySeq = seq, tsbMoney = money + 1 });
            m.tsbDecideDtl.AddObject(new tsbDecideDtl { tsbYear = year, tsbApplyNo = applyNo, tsbApplySeq = seq, tsbDecideNo = 1, tsbDecideSeq = 1, tsbMoney = money, tsbPayeeNo = "P1", tsbOutlayYear = 113, tsbOutlayCode = "5101" });
        }

        [Fact]
        public void EntrustParaList_PagedFilteredAndView()
        {
            var dao = new tsbficEntrustParaDAO();
            dao.Add(new tsbficEntrustPara { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbSetFlag = "1" });
            dao.Add(new tsbficEntrustPara { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Add(new tsbficEntrustPara { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Add(new tsbficEntrustPara { tsbYear = 112, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Save();

            dao = new tsbficEntrustParaDAO();
            int total;
            var page = dao.get_List(new Dictionary<string, string> { { "tsbYear", "113" }, { "tsbPayeeName", "" } }, 1, 2, out total).ToList();
            Assert.Equal(3, total);
            Assert.Equal(300m, page.Single().tsbMoney);
            // All three word numbers contain 0000, so this filter keeps every para row in both
            // years and the total is 4.
            dao.get_List(new Dictionary<string, string> { { "tsbApplyWordNum", "0000" } }, 0, 10, out total);
            Assert.Equal(4, total);
            // The view for 113/1/1 gathers joined fields. The word number comes from the
            // application, the payee name from payee P1, and the outlay name from outlay year 113
            // and code 5101. The plan name comes from code A01 under version 113, and the
            // department name from the decision's work unit U1.
            var view = dao.getView(113, 1, 1, 1, 1);
            Assert.Equal("11300001", view.tsbApplyWordNum);
            Assert.Equal("甲協會", view.tsbPayeeName);
            Assert.Equal("補助", view.tsbOutlayName);
            Assert.Equal("福利計畫", view.tsbPlanName);
            Assert.Equal("社會司", view.tsbWorkUnitName);
            Assert.Equal("1", view.tsbSetFlag);
            // No para row has application 3, so getView is expected to give null.
            Assert.Null(dao.getView(113, 3, 1, 1, 1));
        }

        [Fact]
        public void SubsidyParaList_OnlyItsOwnRows()
        {
            var dao = new tsbficSubisdyParaDAO();
            dao.Add(new tsbficSubisdyPara { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPassFlag = "1" });
            dao.Add(new tsbficSubisdyPara { tsbYear = 112, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Save();

            dao = new tsbficSubisdyParaDAO();
            int total;
            // Only the two rows added here are listed, 112 before 113, although four decision
            // lines are seeded. The list is therefore driven by the para table and not by the
            // decision lines.
            Assert.Equal(new[] { 112, 113 }, dao.get_List(null, 0, 10, out total).Select(v => (int)v.tsbYear));
            Assert.Equal("1", dao.getView(113, 2, 1, 1, 1).tsbPassFlag);
            // 113/1/1 has a decision line but no subsidy para row, so its view is null.
            Assert.Null(dao.getView(113, 1, 1, 1, 1));
            Assert.NotNull(dao.getData(112, 1, 1, 1, 1));
        }

        [Fact]
        public void InspectList_CountWithAndWithoutFilter()
        {
            var dao = new tsbInspectDAO();
            dao.Add(new tsbInspect { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Add(new tsbInspect { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Add(new tsbInspect { tsbYear = 112, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            // Only 113/2 gets a vw_InspectData row. get_Data below finds that key and not 113/1,
            // although both have inspect rows.
            dao.EntitiesModel.vw_InspectData.AddObject(new vw_InspectData { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1 });
            dao.Save();

            dao = new tsbInspectDAO();
            // The null filter counts all three inspect rows; the year filter keeps the two in 113.
            Assert.Equal(3, dao.get_ListCount(null));
            Assert.Equal(2, dao.get_ListCount(new Dictionary<string, string> { { "tsbYear", "113" } }));
            // The subsidy-name filter reaches the application name, and 關懷2 belongs only to
            // application 2.
            Assert.Equal(1, dao.get_ListCount(new Dictionary<string, string> { { "tsbTrustSubsidyName", "關懷2" } }));
            // 開 and 關 share their first UTF-8 byte: no row holds 開懷.
            Assert.Equal(0, dao.get_ListCount(new Dictionary<string, string> { { "tsbTrustSubsidyName", "開懷" } }));
            Assert.NotNull(dao.get_Data(113, 2, 1, 1, 1));
            Assert.Null(dao.get_Data(113, 1, 1, 1, 1));
            // getData finds the 112 inspect row even though it has no view row.
            Assert.NotNull(dao.getData(112, 1, 1, 1, 1));
        }

        [Fact]
        public void EstimateOverAgainstList_PagedAndView()
        {
            var dao = new tsbEstimateOverAgainstDAO();
            var estimates = new tsbEstimateDAO();
            // Only this estimate carries a date, which the page check below depends on.
            estimates.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1, tsbEstimateDate = new DateTime(2024, 12, 31) });
            estimates.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1 });
            estimates.Save();
            dao.Add(new tsbEstimateOverAgainst { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1 });
            dao.Add(new tsbEstimateOverAgainst { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1 });
            dao.Save();

            dao = new tsbEstimateOverAgainstDAO();
            int total;
            var page = dao.get_List(new Dictionary<string, string> { { "tsbYear", "113" } }, 0, 1, out total).ToList();
            Assert.Equal(2, total);
            Assert.Equal(new DateTime(2024, 12, 31), page.Single().tsbEstimateDate);
            // 113/2/1 is the line seeded with decided money 300.
            Assert.Equal(300m, dao.getView(113, 2, 1, 1, 1).tsbMoney);
            Assert.Null(dao.getView(113, 1, 1, 1, 1));
            // getData takes the estimate number as a sixth key part.
            Assert.NotNull(dao.getData(113, 2, 1, 1, 1, 1));
        }

        [Fact]
        public void CarryOverAndEndCarryOverCounts()
        {
            var estimates = new tsbEstimateDAO();
            estimates.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1, tsbEstimateType = "1" });
            estimates.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1, tsbEstimateType = "0" });
            estimates.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1, tsbEstimateType = "1" });
            estimates.Save();

            var carry = new CarryOverDAO();
            // The unfiltered count of 2 matches the two estimates of type 1, not all three;
            // filtering on application 2 leaves one.
            Assert.Equal(2, carry.get_ListCount(null));
            Assert.Equal(1, carry.get_ListCount(new Dictionary<string, string> { { "tsbApplyNo", "2" } }));
            var end = new EndCarryOverDAO();
            // The unfiltered count of 4 equals the number of seeded decision lines across both
            // years, not the three estimates. get_List2Count(113) gives 3 for the three year-113
            // lines, and the year-112 filter leaves the single 112 line.
            Assert.Equal(4, end.get_ListCount(null));
            Assert.Equal(3, end.get_List2Count(113));
            Assert.Equal(1, end.get_ListCount(new Dictionary<string, string> { { "tsbYear", "112" } }));
        }

        [Fact]
        public void SubEntParaDetails_OfOneCase()
        {
            var dao = new tsbficSubEntParaDtlDAO();
            dao.Add(new tsbficSubEntParaDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbDtlSeq = 1 });
            dao.Add(new tsbficSubEntParaDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbDtlSeq = 2 });
            dao.Add(new tsbficSubEntParaDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbDtlSeq = 1 });
            dao.Save();

            dao = new tsbficSubEntParaDtlDAO();
            Assert.Equal(2, dao.getList(113, 1, 1, 1, 1).Count);
            // Del only stages the removal; it reaches the database at Save, which a fresh DAO then
            // confirms.
            dao.Del(dao.getList(113, 1, 2, 1, 1).Single());
            dao.Save();
            Assert.Empty(new tsbficSubEntParaDtlDAO().getList(113, 1, 2, 1, 1));
        }
    }
}
