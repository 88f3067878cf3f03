/*
 * Checks the accounting DAOs on a database that the tests fill themselves. Each test stages rows
 * through DAOs, or directly through EntitiesModel for tables it has no DAO for, calls Save, and
 * then reads back through new DAO instances. Where one DAO is built from another, as in
 * codTrlPlanCodeDAO(plans) or bgtBudgetSetDAO(budgets), only the first is saved, and the later
 * reads show that the rows staged on both were written. The assertions also pin down the argument
 * order of each getData overload, which differs from the order of the properties set on Add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;
using ShareTable.DAO;
using Xunit;

namespace ShareTable.Tests
{
    public class AccountingTests : StandInTest
    {
        [Fact]
        public void PaymentHeadersAndDetails_FetchByKey()
        {
            var pays = new actPayDAO();
            // The two headers share every key except the pay number, 1 and 2, and only the first
            // carries acpMoney.
            pays.Add(new actPay { acmYear = 113, acmNo = 1, acpPayYear = 113, acpPayNo = 1, acpMoney = 10 });
            pays.Add(new actPay { acmYear = 113, acmNo = 1, acpPayYear = 113, acpPayNo = 2 });
            var pays1 = new actPay1DAO();
            pays1.Add(new actPay1 { acmYear = 113, acmNo = 1, acpPayYear = 113, acpPayNo = 1, acpPayNo1 = 1 });
            var visas = new actPayVisaDAO();
            visas.Add(new actPayVisa { acmYear = 113, acmNo = 1, acpPayYear = 113, acpPayNo = 1, acvNo = 1, acmNo1 = 1, acvNo1 = 1, acmNo2 = 1, acvNo2 = 1, acvSubNo = 1, acvMoney = 5 });
            var visas1 = new actPayVisa1DAO();
            visas1.Add(new actPayVisa1 { acmYear = 113, acmNo = 1, acpPayYear = 113, acpPayNo = 1, acpPayNo1 = 1, acvNo = 1, acmNo1 = 1, acvNo1 = 1, acmNo2 = 1, acvNo2 = 1, acvSubNo = 1, acvSubNo1 = 2 });
            pays.Save(); pays1.Save(); visas.Save(); visas1.Save();

            // Both headers come back. The lookup with 3 in the third place matches neither pay
            // number and gives null rather than throwing.
            Assert.Equal(2, new actPayDAO().getList().Count);
            Assert.Equal(10m, new actPayDAO().getData(1, 113, 1, 113).acpMoney);
            Assert.Null(new actPayDAO().getData(1, 113, 3, 113));
            Assert.NotNull(new actPay1DAO().getData(1, 113, 1, 1, 113));
            Assert.Equal(5m, new actPayVisaDAO().getData(1, 1, 1, 113, 1, 113, 1, 1, 1, 1).acvMoney);
            // The only second-level visa row has acvSubNo1 = 2, the only key valued 2, so the last
            // argument is what tells these two calls apart.
            Assert.NotNull(new actPayVisa1DAO().getData(1, 1, 1, 113, 1, 1, 113, 1, 1, 1, 1, 2));
            Assert.Null(new actPayVisa1DAO().getData(1, 1, 1, 113, 1, 1, 113, 1, 1, 1, 1, 1));
            // Del is given the row read by the same instance that then saves it. Single also fails
            // the test if more than one row was left.
            visas1 = new actPayVisa1DAO();
            visas1.Del(visas1.getList().Single());
            visas1.Save();
            Assert.Empty(new actPayVisa1DAO().getList());
        }

        [Fact]
        public void PayeeDetailNumbers_SavedFirstThenStaged()
        {
            var dao = new actPayeeDtlDAO();
            Assert.Equal(1, dao.getNewNo(113, 1));
            // A row staged in ZTempActPayeeDtlSelect with acdNo 2 raises the next number from 1 to
            // 3, so getNewNo counts the staging table too.
            dao.EntitiesModel.ZTempActPayeeDtlSelect.AddObject(new ZTempActPayeeDtlSelect { aceYear = 113, aceNo = 1, acdNo = 2 });
            dao.Save();
            Assert.Equal(3, new actPayeeDtlDAO().getNewNo(113, 1));
            // The same instance is used again after its Save. With saved numbers 1 and 5 and
            // staged 2, the next number is 6, which fits the highest number over both tables plus
            // one.
            dao.Add(new actPayeeDtl { aceYear = 113, aceNo = 1, acdNo = 1 });
            dao.Add(new actPayeeDtl { aceYear = 113, aceNo = 1, acdNo = 5 });
            dao.Save();
            Assert.Equal(6, new actPayeeDtlDAO().getNewNo(113, 1));
            // getList and getData read only actPayeeDtl: there are two rows and no row 2, because
            // acdNo 2 exists only in the staging table.
            Assert.Equal(2, new actPayeeDtlDAO().getList(113, 1).Count);
            Assert.Null(new actPayeeDtlDAO().getData(113, 1, 2));
        }

        [Fact]
        public void VoucherLines_ListAndDeleteAllOfOneRecord()
        {
            var dao = new actVisaDAO();
            // Record 113/1 gets two lines and record 113/2 gets one, so the test can show that
            // DelAll stops at its own record.
            dao.Add(new actVisa { acmYear = 113, acmNo = 1, acvNo = 1 });
            dao.Add(new actVisa { acmYear = 113, acmNo = 1, acvNo = 2 });
            dao.Add(new actVisa { acmYear = 113, acmNo = 2, acvNo = 1 });
            dao.Save();

            dao = new actVisaDAO();
            Assert.Equal(2, dao.get_List(113, 1).Count);
            // getData takes only the year and record number, and finds record 2's single line.
            Assert.NotNull(dao.getData(113, 2));
            dao.DelAll(113, 1);
            dao.Save();
            Assert.Empty(new actVisaDAO().get_List(113, 1));
            Assert.Single(new actVisaDAO().get_List(113, 2));
        }

        [Fact]
        public void PlanApprovals_PagedSearchAndModify()
        {
            var plans = new actPlanApprovalDAO();
            // codes is built from plans, so plans.Save writes the plan codes too. Code A has kind
            // 1 and code B has kind 2.
            var codes = new codTrlPlanCodeDAO(plans);
            codes.Add(new codTrlPlanCode { codCodeVer = 113, plnTrlPlanCode = "A", plnTrlKind = "1" });
            codes.Add(new codTrlPlanCode { codCodeVer = 113, plnTrlPlanCode = "B", plnTrlKind = "2" });
            plans.Add(new actPlanApproval { acmYear = 113, plnTrlAppCode = 1, codCodeVer = 113, plnTrlPlanCode = "A", plnTrlAppName = "赴日考察" });
            plans.Add(new actPlanApproval { acmYear = 113, plnTrlAppCode = 2, codCodeVer = 113, plnTrlPlanCode = "A", plnTrlAppName = "赴美研習" });
            plans.Add(new actPlanApproval { acmYear = 113, plnTrlAppCode = 3, codCodeVer = 113, plnTrlPlanCode = "B", plnTrlAppName = "赴日開會" });
            // Approval 4 matches the name search but belongs to year 112, so the year argument
            // leaves it out.
            plans.Add(new actPlanApproval { acmYear = 112, plnTrlAppCode = 4, codCodeVer = 113, plnTrlPlanCode = "A", plnTrlAppName = "赴日考察" });
            plans.Save();

            plans = new actPlanApprovalDAO();
            int total;
            // Empty strings add no filter. 赴日 matches approvals 1 and 3 of year 113. A page from 0
            // of size 1 returns approval 1, while total stays 2, the count of all matches rather
            // than of the page.
            var search = new Dictionary<string, string> { { "plnTrlAppCode", "" }, { "plnTrlAppName", "赴日" }, { "plnTrlKind", "" } };
            var page = plans.get_List(113, search, 0, 1, out total).ToList();
            Assert.Equal(2, total);
            Assert.Equal(1, page.Single().plnTrlAppCode);
            // Kind 2 belongs to plan code B, so with the name filter still on, only approval 3
            // remains.
            search["plnTrlKind"] = "2";
            Assert.Equal(3, plans.get_List(113, search, 0, 10, out total).Single().plnTrlAppCode);
            search = new Dictionary<string, string> { { "plnTrlAppCode", "2" }, { "plnTrlAppName", "" }, { "plnTrlKind", "" } };
            Assert.Equal(2, plans.get_List(113, search, 0, 10, out total).Single().plnTrlAppCode);

            // Modify leaves fields given as null, the report Modify copies them all.
            Assert.True(plans.Modify(new actPlanApproval { acmYear = 113, plnTrlAppCode = 1, appTrlCity = "東京", codModifyUser = "amy" }));
            // This call differs from the first only by leaving codModifyUser null, and Modify
            // returns false.
            Assert.False(plans.Modify(new actPlanApproval { acmYear = 113, plnTrlAppCode = 1, appTrlCity = "東京" }));
            plans.Save();
            var row = new actPlanApprovalDAO().getData(113, 1);
            Assert.Equal("東京", row.appTrlCity);
            // The name was not passed to Modify and keeps its inserted value, while the city and
            // the modifying user were written.
            Assert.Equal("赴日考察", row.plnTrlAppName);
            Assert.Equal("amy", row.codModifyUser);
            var report = new actPlanAppRPTItemDAO();
            Assert.True(report.Modify(new actPlanApproval { acmYear = 113, plnTrlAppCode = 1, ptdTrlMemo = "心得" }));
            report.Save();
            Assert.Equal("心得", new actPlanAppRPTItemDAO().getData(113, 1).ptdTrlMemo);
            // A key with no row makes the report Modify throw. Assert.Throws needs the exact type
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => report.Modify(new actPlanApproval { acmYear = 113, plnTrlAppCode = 9 }));
        }

        [Fact]
        public void Budgets_FetchByKeyAndApplication()
        {
            var budgets = new bgtBudgetDAO();
            budgets.Add(new bgtBudget { bgtYear = 113, bgtNo = 1 });
            // The three DAOs built from budgets are all written by the single budgets.Save call.
            var sets = new bgtBudgetSetDAO(budgets);
            sets.Add(new bgtBudgetSet { bgsYear = 113, bgsNo = 1 });
            var trl = new bgtTrlBudgetDAO(budgets);
            trl.Add(new bgtTrlBudget { bgtYear = 113, bgtNo = 1, bgtTrlAppCode = 7 });
            // A travel budget may have no application code, and it still counts in getList.
            trl.Add(new bgtTrlBudget { bgtYear = 113, bgtNo = 2, bgtTrlAppCode = null });
            var trlSets = new bgtTrlBudgetSetDAO(budgets);
            trlSets.Add(new bgtTrlBudgetSet { bgsYear = 113, bgsNo = 3 });
            budgets.Save();

            Assert.NotNull(new bgtBudgetDAO().getData(113, 1));
            // Budget number 2 exists only as a travel budget, so the bgtBudget lookup finds
            // nothing.
            Assert.Null(new bgtBudgetDAO().getData(113, 2));
            Assert.Single(new bgtBudgetSetDAO().getList());
            Assert.NotNull(new bgtBudgetSetDAO().getData(113, 1));
            trl = new bgtTrlBudgetDAO();
            // GetData looks up by year and application code, while getData takes the budget number
            // first and then the year: 7 leads to budget 1, and budget 1 leads back to 7.
            Assert.Equal(1, trl.GetData(113, 7).bgtNo);
            Assert.Equal(7, trl.getData(1, 113).bgtTrlAppCode);
            Assert.Equal(2, trl.getList().Count);
            Assert.NotNull(new bgtTrlBudgetSetDAO().getData(113, 3));
        }

        [Fact]
        public void TravelRecords_KindDateAndClosedFilters_AddSaved()
        {
            var dao = new Z_TrlDataMainDAO();
            dao.Add(new Z_TrlDataMain { acpTrlAbsenceNo = "T1", acpTrlYear = 113, acpTrlKind = "1", acpTrlSDate = new DateTime(2024, 3, 1), acpTrlEDate = new DateTime(2024, 3, 31), acpTrlEmpName = "王美" });
            dao.Add(new Z_TrlDataMain { acpTrlAbsenceNo = "T2", acpTrlYear = 113, acpTrlKind = "3", acpTrlSDate = new DateTime(2024, 5, 1), acpTrlEDate = new DateTime(2024, 5, 2) });
            dao.Add(new Z_TrlDataMain { acpTrlAbsenceNo = "T3", acpTrlYear = 113, acpTrlKind = "2", acpTrlSDate = new DateTime(2024, 3, 5), acpTrlEDate = new DateTime(2024, 3, 6) });
            // T2 is the only record linked in RelActTrlData. With the last argument "1" it is the
            // one returned under kind "1", although its own kind is "3".
            dao.EntitiesModel.RelActTrlData.AddObject(new RelActTrlData { Absence_No = "T2" });
            dao.Save();

            dao = new Z_TrlDataMainDAO();
            Assert.Equal("王美", dao.getData("T1").acpTrlEmpName);
            Assert.Equal(new[] { "T1" }, dao.getList(113, "1", null, null, null, null, null, "0").Select(t => t.acpTrlAbsenceNo));
            Assert.Equal(new[] { "T2" }, dao.getList(113, "1", null, null, null, null, null, "1").Select(t => t.acpTrlAbsenceNo));
            Assert.Equal(new[] { "T3" }, dao.getList(113, "2", null, null, null, null, null, "0").Select(t => t.acpTrlAbsenceNo));
            // A record that ends on the end date is kept.
            Assert.Single(dao.getList(113, "1", "2024/03/31", "2024/03/31", null, null, null, "0"));
            // T1 ends on 31 March, so an April range drops it.
            Assert.Empty(dao.getList(113, "1", "2024/04/01", "2024/04/30", null, null, null, "0"));
            // An end date that does not read as a date leaves the date filter out.
            Assert.Single(dao.getList(113, "1", "2024/04/01", "月底", null, null, null, "0"));
            // The sixth argument filters on the employee name, and 王 matches 王美.
            Assert.Single(dao.getList(113, "1", null, null, null, "王", null, "0"));
        }

        [Fact]
        public void OvertimeCandidates_NotYetStagedInTheMonths()
        {
            var dao = new ZTempActPayeeDtlSelectDAO();
            // The view rows are added directly to the model. OT3 already has 已結報 "1", and OT4 is
            // staged below for record 113/1.
            dao.EntitiesModel.vw_OTData.AddObject(new vw_OTData { 加班單號 = "OT1", 已結報 = "0", 薪資代碼 = "S01", 員工姓名 = "王美", 加班年月 = 202403 });
            dao.EntitiesModel.vw_OTData.AddObject(new vw_OTData { 加班單號 = "OT2", 已結報 = "0", 薪資代碼 = "S02", 員工姓名 = "李明", 加班年月 = 202405 });
            dao.EntitiesModel.vw_OTData.AddObject(new vw_OTData { 加班單號 = "OT3", 已結報 = "1", 薪資代碼 = "S01", 員工姓名 = "王美", 加班年月 = 202403 });
            dao.EntitiesModel.vw_OTData.AddObject(new vw_OTData { 加班單號 = "OT4", 已結報 = "0", 薪資代碼 = "S01", 員工姓名 = "王美", 加班年月 = 202404 });
            dao.Add(new ZTempActPayeeDtlSelect { aceYear = 113, aceNo = 1, acdNo = 1, acnSourKeys = "OT4" });
            dao.Save();

            dao = new ZTempActPayeeDtlSelectDAO();
            // OT3, which is closed, and OT4, which is staged on this record, are left out.
            Assert.Equal(new[] { "OT1", "OT2" }, dao.get_List(113, 1, null).Select(v => v.OTDataKey).OrderBy(k => k));
            var search = new Dictionary<string, string> { { "OTSDate", "2024/03/01" }, { "OTEDate", "2024/04/30" }, { "PayCode", "S0" }, { "PayName", "" } };
            // The date range keeps months 202403 and 202404 and drops OT2 of 202405. PayCode S0
            // matches both S01 and S02.
            Assert.Equal(new[] { "OT1" }, dao.get_List(113, 1, search).Select(v => v.OTDataKey));
            // For record 113/2, OT4 is offered again: staging hides a source only from the record
            // it was staged on.
            Assert.Equal(new[] { "OT1", "OT4" }, dao.get_List(113, 2, search).Select(v => v.OTDataKey).OrderBy(k => k));
            search["PayName"] = "李";
            // 李 matches only OT2, which the date range already drops, so nothing is left.
            Assert.Empty(dao.get_List(113, 1, search));
        }
    }
}
