/*
 * Checks the code-table DAOs by saving sample rows for code versions 113 and 112, then asserting
 * what the lists, counts and lookups return through fresh DAO instances. The rows vary stop flags,
 * levels and versions, so each assertion shows which rows a method leaves out, the order it
 * returns them in, and how it builds display names such as "[code] name". Tables that have no DAO
 * of their own in a test are filled through EntitiesModel. DAOs built from another DAO are written
 * by that DAO's Save.
 */
using System.Collections.Generic;
using System.Linq;
using DBModel;
using ShareTable.DAO;
using Xunit;

namespace ShareTable.Tests
{
    public class CodeTableTests : StandInTest
    {
        [Fact]
        public void OutlayCodeLists_PrefixLevel2AndLeaves()
        {
            var dao = new codOutlayCodeDAO();
            dao.Add(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "5", oulOutlayName = "經常", oulLevel = 1, oulLevelEnd = 1 });
            dao.Add(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "51", oulOutlayName = "人事", oulLevel = 2, oulLevelEnd = 2 });
            // Stop flag "0" and no stop flag both stay in the lists; only 5103, with "1", is
            // dropped.
            dao.Add(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "5101", oulOutlayName = "薪資", oulLevel = 3, oulLevelEnd = 99, oulStopFlag = "0" });
            dao.Add(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "5102", oulOutlayName = "加班", oulLevel = 3, oulLevelEnd = 99 });
            dao.Add(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "5103", oulOutlayName = "停用", oulLevel = 3, oulLevelEnd = 99, oulStopFlag = "1" });
            dao.Add(new codOutlayCode { codCodeVer = 113, oulOutlayCode = "52", oulOutlayName = "業務", oulLevel = 2, oulLevelEnd = 2 });
            dao.Add(new codOutlayCode { codCodeVer = 112, oulOutlayCode = "5104", oulOutlayName = "舊", oulLevel = 3, oulLevelEnd = 99 });
            dao.Save();

            dao = new codOutlayCodeDAO();
            // Version 113 lists its five active codes in code order, without the stopped 5103 or
            // the version-112 code 5104.
            Assert.Equal(new[] { "5", "51", "5101", "5102", "52" }, dao.GetListBycodCodeVer(113).Select(c => c.oulOutlayCode));
            // A level-2 code brings its own level-3 children, but not its sibling 52 or its parent
            // 5.
            Assert.Equal(new[] { "51", "5101", "5102" }, dao.GetListByOutlayCode(113, "51").Select(c => c.oulOutlayCode));
            var all = dao.getList(113);
            // getList names each row "[code] name,oulLevelEnd", so 5101 with oulLevelEnd 99
            // becomes "[5101] 薪資,99".
            Assert.Contains(all, v => v.oulOutlayName == "[5] 經常,1");
            Assert.Contains(all, v => v.oulOutlayName == "[51] 人事,2");
            Assert.Contains(all, v => v.oulOutlayName == "[5101] 薪資,99");
            Assert.Equal(5, dao.getListCount(113));
            // A level-3 code lists its whole level-2 family.
            Assert.Equal(new[] { "51", "5101", "5102" }, dao.getList(113, "5102").Select(v => v.oulOutlayCode).OrderBy(c => c));
            // The count follows the same family rule: 51, 5101 and 5102 make 3.
            Assert.Equal(3, dao.getListCount(113, "5101"));
            // getList2 lists only the level-3 codes below 51, named without the level suffix.
            Assert.Equal(new[] { "[5101] 薪資", "[5102] 加班" }, dao.getList2(113, "51").Select(v => v.oulOutlayName).OrderBy(c => c));
            Assert.Equal("舊", dao.getData(112, "5104").oulOutlayName);
            // 5104 exists only in version 112, so the version is part of the lookup key.
            Assert.Null(dao.getData(113, "5104"));
        }

        [Fact]
        public void PlanCodes_ActiveListNameAndFetch()
        {
            var dao = new codPlanCodeDAO();
            // B01 is added first but is listed second.
            dao.Add(new codPlanCode { codCodeVer = 113, plnPlanCode = "B01", plnPlanName = "乙", plnLevel = 2, plnLevelEnd = 1 });
            dao.Add(new codPlanCode { codCodeVer = 113, plnPlanCode = "A01", plnPlanName = "甲", plnLevel = 1, plnLevelEnd = 0, plnStopFlag = "0" });
            dao.Add(new codPlanCode { codCodeVer = 113, plnPlanCode = "C01", plnPlanName = "丙", plnLevel = 1, plnLevelEnd = 1, plnStopFlag = "1" });
            dao.Add(new codPlanCode { codCodeVer = 112, plnPlanCode = "A01", plnPlanName = "甲", plnLevel = 1, plnLevelEnd = 1 });
            dao.Save();

            dao = new codPlanCodeDAO();
            var list = dao.getList(113).ToList();
            // The stopped C01 and the version-112 code are left out. Names become "[code] name",
            // and the level is carried over as stored.
            Assert.Equal(new[] { "[A01] 甲", "[B01] 乙" }, list.Select(v => v.plnPlanName));
            Assert.Equal(2, list[1].plnLevel);
            Assert.Equal("B01", dao.getNo("乙", 113));
            // A name with no code in the given version gives an empty string, not null.
            Assert.Equal("", dao.getNo("乙", 112));
            // getData still finds the stopped C01.
            Assert.Equal("丙", dao.getData(113, "C01").plnPlanName);
            dao.Del(dao.getData(112, "A01"));
            dao.Save();
            Assert.Null(new codPlanCodeDAO().getData(112, "A01"));
        }

        [Fact]
        public void SubsidyOutlays_JoinedWithCategoryNamesOfOneVersion()
        {
            var dao = new codSubsidyOutlayDAO();
            dao.EntitiesModel.codSubsidyCatName.AddObject(new codSubsidyCatName { codCodeVer = 113, SubCatCode = "01", SubCatName = "社福" });
            dao.EntitiesModel.codSubsidyCatName.AddObject(new codSubsidyCatName { codCodeVer = 112, SubCatCode = "01", SubCatName = "舊社福" });
            dao.Add(new codSubsidyOutlay { codCodeVer = 113, SubCatCode = "01", OutlayCode = "5101" });
            dao.Add(new codSubsidyOutlay { codCodeVer = 113, SubCatCode = "01", OutlayCode = "5102" });
            dao.Add(new codSubsidyOutlay { codCodeVer = 113, SubCatCode = "02", OutlayCode = "5103" });
            dao.Save();

            var list = new codSubsidyOutlayDAO().get_List(113).ToList();
            // The category 02 of 5103 has no name row, so the join drops it. The version-112 name
            // 舊社福 is not used for version 113.
            Assert.Equal(new[] { "5101", "5102" }, list.Select(v => v.OutlayCode).OrderBy(c => c));
            Assert.All(list, v => Assert.Equal("社福", v.SubCatName));
        }

        [Fact]
        public void DepartmentsAndBusinessCodes()
        {
            var departs = new codDepartNameDAO();
            departs.Add(new codDepartName { dptCode = "A1", dptName = "內政部" });
            departs.Add(new codDepartName { dptCode = "A2", dptName = "教育部", dptStopFlag = "0" });
            departs.Add(new codDepartName { dptCode = "A3", dptName = "裁撤", dptStopFlag = "1" });
            // biz is built from departs, so departs.Save writes both business codes too.
            var biz = new codDepBizDAO(departs);
            biz.Add(new codDepBiz { codCodeVer = 113, dpzDepCode = "A1", dpzBizCode = "B2" });
            biz.Add(new codDepBiz { codCodeVer = 113, dpzDepCode = "A1", dpzBizCode = "A9" });
            departs.Save();

            departs = new codDepartNameDAO();
            // The stopped A3 is left out of the list, but getCode still finds it by name, and an
            // unknown name gives null.
            Assert.Equal(new[] { "A1", "A2" }, departs.getList().Select(d => d.dptCode).OrderBy(c => c));
            Assert.Equal("教育部", departs.getData("A2").dptName);
            Assert.Equal("A3", departs.getCode("裁撤"));
            Assert.Null(departs.getCode("外交部"));
            biz = new codDepBizDAO();
            // Of the two business codes of A1, getData2 returns A9, which sorts before B2 although
            // it was added second. getData takes the business code before the department.
            Assert.Equal("A9", biz.getData2(113, "A1").dpzBizCode);
            Assert.Null(biz.getData2(112, "A1"));
            Assert.NotNull(biz.getData(113, "B2", "A1"));
            Assert.Equal(2, biz.getList().Count);
        }

        [Fact]
        public void PayeeKindsKidOutlaysRanksAndTripKinds()
        {
            var kinds = new codActPayeeKindDAO();
            kinds.Add(new codActPayeeKind { pekCode = "21", pekLevel = 2 });
            kinds.Add(new codActPayeeKind { pekCode = "22", pekLevel = 2 });
            kinds.Add(new codActPayeeKind { pekCode = "2", pekLevel = 1 });
            kinds.Add(new codActPayeeKind { pekCode = "31", pekLevel = 2 });
            var kid = new codActKidOutlayCodeDAO(kinds);
            kid.Add(new codActKidOutlayCode { acmKidNum = "1", acvOutlayCode = "5101", acvOutlayYear = 113, SubKid = "0" });
            kid.Add(new codActKidOutlayCode { acmKidNum = "1", acvOutlayCode = "5101", acvOutlayYear = 112, SubKid = "0" });
            var trl = new codTrlKindDAO(kinds);
            trl.Add(new codTrlKind { codTrlKindCode = "2" });
            trl.Add(new codTrlKind { codTrlKindCode = "1" });
            kinds.EntitiesModel.codRankName.AddObject(new codRankName { rnkCode = "1" });
            kinds.EntitiesModel.codRankName.AddObject(new codRankName { rnkCode = "2" });
            kinds.Save();

            // Only 21 and 22 come back: 2 is level 1, and 31 is left out although it is level 2.
            Assert.Equal(new[] { "21", "22" }, new codActPayeeKindDAO().getList().Select(k => k.pekCode).OrderBy(c => c));
            kid = new codActKidOutlayCodeDAO();
            Assert.Equal(2, kid.getList().Count);
            // The year is the third argument: 112 matches and 111 does not.
            Assert.NotNull(kid.getData("1", "5101", 112, "0"));
            Assert.Null(kid.getData("1", "5101", 111, "0"));
            // Both rank names, added directly to the model and saved by kinds.Save, are counted.
            Assert.Equal(2, new codRankNameDAO().GetList().Count);
            trl = new codTrlKindDAO();
            // GetList returns the trip kinds in code order, 1 before 2, the reverse of the order
            // they were added in.
            Assert.Equal(new[] { "1", "2" }, trl.GetList().Select(k => k.codTrlKindCode));
            trl.Del(trl.getData("1"));
            trl.Save();
            // After the delete, getList finds only the remaining kind 2.
            Assert.Single(new codTrlKindDAO().getList());
        }

        [Fact]
        public void TripMembers_RenumberedBatchAndDelete()
        {
            var dao = new codTrlMemberDAO();
            // Both members are given ctmNo 9, yet 李 is found below as number 2 and 王 is later
            // deleted as number 1, so the batch Add numbers them itself.
            dao.Add(new List<codTrlMember>
            {
                new codTrlMember { acmYear = 113, plnTrlAppCode = 5, ctmNo = 9, ctmUserName = "王" },
                new codTrlMember { acmYear = 113, plnTrlAppCode = 5, ctmNo = 9, ctmUserName = "李" },
            });
            dao.Add(new codTrlMember { acmYear = 113, plnTrlAppCode = 6, ctmNo = 1, ctmUserName = "陳" });
            dao.Save();

            dao = new codTrlMemberDAO();
            // getData takes the year, the member number and then the approval code.
            Assert.Equal("李", dao.getData(113, 2, 5).ctmUserName);
            Assert.Equal(2, dao.GetListByYearCode(113, 5).Count);
            // Del matches on the keys alone. The member left keeps number 2 and is not renumbered,
            // and approval 6 is untouched.
            dao.Del(new List<codTrlMember> { new codTrlMember { acmYear = 113, plnTrlAppCode = 5, ctmNo = 1 } });
            dao.Save();
            Assert.Equal(new[] { 2 }, new codTrlMemberDAO().getList().Where(m => m.plnTrlAppCode == 5).Select(m => m.ctmNo));
        }

        [Fact]
        public void TripPlanCodes_ByVersionAndByApplication()
        {
            var dao = new codTrlPlanCodeDAO();
            dao.Add(new codTrlPlanCode { codCodeVer = 113, plnTrlPlanCode = "9", plnTrlKind = "1" });
            dao.Add(new codTrlPlanCode { codCodeVer = 113, plnTrlPlanCode = "10", plnTrlKind = "2" });
            dao.Add(new codTrlPlanCode { codCodeVer = 112, plnTrlPlanCode = "10", plnTrlKind = "3" });
            dao.EntitiesModel.actPlanApproval.AddObject(new actPlanApproval { acmYear = 113, plnTrlAppCode = 1, codCodeVer = 112, plnTrlPlanCode = "10" });
            dao.Save();

            dao = new codTrlPlanCodeDAO();
            // "9" stays ahead of "10", an order that a plain ordinal string sort would reverse.
            Assert.Equal(new[] { "9", "10" }, dao.getListByYear(113).Select(c => c.plnTrlPlanCode));
            // The approval names version 112, so its plan code 10 has kind 3 there, not kind 2
            // from version 113.
            Assert.Equal("3", dao.GetDataByPlnTrlAppCode(113, 1).plnTrlKind);
            Assert.Null(dao.GetDataByPlnTrlAppCode(113, 2));
            Assert.Equal("2", dao.getData(113, "10").plnTrlKind);
            // getList takes no version and counts all three codes.
            Assert.Equal(3, dao.getList().Count);
        }

        [Fact]
        public void MenuAccessMode_ByGroupPower()
        {
            var dao = new sysMenuBaseDAO();
            // mnuMode holds name=value pairs joined by &. checkMenu returns the mod value, and
            // getMenuMode returns any named value.
            dao.Add(new sysMenuBase { PK_MnuNo = "M01", mnuMode = "x=1&mod=view" });
            dao.Add(new sysMenuBase { PK_MnuNo = "M02", mnuMode = "mod=edit&kind=2" });
            dao.EntitiesModel.sysGroupData.AddObject(new sysGroupData { PK_grpNo = 1, PK_mnuNo = "M01" });
            dao.EntitiesModel.sysGroupData.AddObject(new sysGroupData { PK_grpNo = 3, PK_mnuNo = "M02" });
            // Group 1 has M01 and group 3 has M02. User 7 has power only in group 3.
            dao.EntitiesModel.sysUserPower.AddObject(new sysUserPower { PK_usrNo = 7, PK_grpNo = 3 });
            dao.Save();

            dao = new sysMenuBaseDAO();
            // User 7 gets edit on M02 and an empty string on M01, which only group 1 has.
            Assert.Equal("edit", dao.checkMenu("M02", 7));
            Assert.Equal("", dao.checkMenu("M01", 7));
            // A user without a group power counts as group 1.
            Assert.Equal("view", dao.checkMenu("M01", 8));
            // User 8 counts as group 1, which lacks M02, so the result is empty.
            Assert.Equal("", dao.checkMenu("M02", 8));
            Assert.Equal("2", dao.getMenuMode("M02", "kind"));
            // An unknown menu gives an empty string, not null.
            Assert.Equal("", dao.getMenuMode("M09", "kind"));
            dao.Del(dao.getData("M01"));
            // Del(null) is expected to pass without an exception before the Save.
            dao.Del(null);
            dao.Save();
            Assert.Null(new sysMenuBaseDAO().getData("M01"));
        }
    }
}
