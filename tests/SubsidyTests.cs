/*
 * Checks how the subsidy DAOs number new records, total money and fees, and read rows by their
 * composite keys. The new-number helpers are expected to start at 1 on an empty key and otherwise
 * give the largest stored number plus one within that key. Word and alias numbers are built as
 * zero-padded text. Money helpers add the amounts under a key, skip nulls and give 0 when no row
 * matches.
 */
using System;
using System.Linq;
using DBModel;
using ShareTable.DAO;
using Xunit;

namespace ShareTable.Tests
{
    public class SubsidyTests : StandInTest
    {
        [Fact]
        public void Apply_InterestFlagAndWordNumbers()
        {
            var dao = new tsbApplyDAO();
            // For an empty year, the first word number is the year followed by 00001.
            Assert.Equal("11300001", dao.getNewWordNum(113));
            dao.Add(new tsbApply { tsbYear = 113, tsbApplyNo = 1, tsbBgtYear = 113, tsbApplyWordNum = "11300007", IsInterest = "1" });
            dao.Add(new tsbApply { tsbYear = 113, tsbApplyNo = 2, tsbBgtYear = 113, tsbApplyWordNum = "11300012", IsInterest = "0" });
            dao.Add(new tsbApply { tsbYear = 113, tsbApplyNo = 3, tsbBgtYear = 112, tsbApplyWordNum = "11200099" });
            dao.Save();

            dao = new tsbApplyDAO();
            // The largest stored word number is 11300012, so the next is 11300013.
            Assert.Equal("11300013", dao.getNewWordNum(113));
            // IsInterest "1" reads as true and "0" as false.
            Assert.True(dao.checkIsInterest(113, 1));
            Assert.False(dao.checkIsInterest(113, 2));
            Assert.Null(dao.getData(113, 4));
        }

        [Fact]
        public void ApplyDecideAndDetailNumbers_StartAtOneThenMaxPlusOne()
        {
            var applyDtl = new tsbApplyDtlDAO();
            var decide = new tsbDecideDAO();
            var decideDtl = new tsbDecideDtlDAO();
            // All three numbering helpers give 1 on empty tables.
            Assert.Equal(1, applyDtl.getNewSeq(113, 1));
            Assert.Equal(1, decide.getSystemNo(113, 1));
            Assert.Equal(1, decideDtl.getNewSeq(113, 1, 1));
            applyDtl.Add(new tsbApplyDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 4 });
            decide.Add(new tsbDecide { tsbYear = 113, tsbApplyNo = 1, tsbDecideNo = 2 });
            decideDtl.Add(new tsbDecideDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbMoney = 100 });
            decideDtl.Add(new tsbDecideDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 5, tsbMoney = 250.5m });
            decideDtl.Add(new tsbDecideDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 2, tsbDecideSeq = 1, tsbMoney = 9 });
            applyDtl.Save();
            decide.Save();
            decideDtl.Save();

            // The next apply sequence follows the stored 4, and the next decision number follows
            // the stored 2.
            Assert.Equal(5, new tsbApplyDtlDAO().getNewSeq(113, 1));
            Assert.NotNull(new tsbApplyDtlDAO().getData(113, 1, 4));
            Assert.Equal(3, new tsbDecideDAO().getSystemNo(113, 1));
            Assert.NotNull(new tsbDecideDAO().getData(113, 1, 2));
            decideDtl = new tsbDecideDtlDAO();
            // The third argument selects the decision. Decision 1 holds sequences 1 and 5, so the
            // next is 6, and its money is 100 + 250.5 = 350.5. The decision-2 row of 9 stays out,
            // and decision 3 has no rows, so its money is 0.
            Assert.Equal(6, decideDtl.getNewSeq(113, 1, 1));
            Assert.Equal(350.5m, decideDtl.getMoney(113, 1, 1));
            Assert.Equal(0m, decideDtl.getMoney(113, 1, 3));
            Assert.Equal(2, decideDtl.getList(113, 1, 1).Count);
            Assert.Null(decideDtl.getData(113, 1, 1, 1, 5));
        }

        [Fact]
        public void Estimates_NumbersTypesAndPaidTotal()
        {
            var dao = new tsbEstimateDAO();
            Assert.Equal(1, dao.getNewEstimateNo(113, 1, 1, 1, 1));
            dao.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1, tsbEstimateType = "2" });
            dao.Add(new tsbEstimate { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 5, tsbEstimateType = "1" });
            var pays = new tsbPayDtlDAO();
            pays.Add(new tsbPayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPayYear = 113, tsbPayNo = 1, tsbMoney = 100, tsbFee = 10.4m });
            pays.Add(new tsbPayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPayYear = 113, tsbPayNo = 2, tsbMoney = null, tsbFee = 20.3m });
            pays.Add(new tsbPayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPayYear = 113, tsbPayNo = 3, tsbMoney = 50, tsbFee = 5 });
            dao.Save();
            pays.Save();

            dao = new tsbEstimateDAO();
            Assert.Equal(6, dao.getNewEstimateNo(113, 1, 1, 1, 1));
            // The list comes back as type 1 then type 2, the reverse of the order the rows were
            // added.
            Assert.Equal(new[] { "1", "2" }, dao.getList(113, 1, 1, 1, 1).Select(e => e.tsbEstimateType));
            // With a string last argument, getData selects the estimate by type; with an integer,
            // by estimate number.
            Assert.Equal(5, dao.getData(113, 1, 1, 1, 1, "1").tsbEstimateNo);
            Assert.Equal("2", dao.getData(113, 1, 1, 1, 1, 1).tsbEstimateType);
            Assert.Null(dao.getData(113, 1, 1, 1, 1, 2));
            Assert.Equal(100m, dao.getMoney(113, 1, 1, 1, 1));
            Assert.Equal(0m, dao.getMoney(113, 9, 1, 1, 1));
        }

        [Fact]
        public void PaySlips_FeeTotalsAndPosting()
        {
            var details = new tsbPayDtlDAO();
            details.Add(new tsbPayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPayYear = 113, tsbPayNo = 1, tsbFee = 10.4m });
            details.Add(new tsbPayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPayYear = 113, tsbPayNo = 2, tsbFee = 20.3m });
            details.Add(new tsbPayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPayYear = 113, tsbPayNo = 3, tsbFee = 5 });
            var slips = new tsbPayDAO();
            slips.Add(new tsbPay { tsbYear = 113, tsbApplyNo = 1, tsbDecideNo = 1, tsbPayYear = 113, tsbPayNo = 1 });
            details.Save();
            slips.Save();

            details = new tsbPayDtlDAO();
            Assert.Equal(31, details.getTsbFee(113, 1, 1, 1, 1));
            Assert.Equal(36, details.getTsbFee(113, 1));
            Assert.Equal(0, details.getTsbFee(113, 2));
            // All three details share year 113, application 1 and decision 1, so all are listed.
            Assert.Equal(3, details.getList(113, 1, 1).Count);
            Assert.NotNull(details.getData(113, 1, 2, 1, 1, 113, 3));

            // updatePass sets the flag and user on the pay slip of application 1, and sets the
            // pass time equal to DateTime.Today.
            new tsbPayDAO().updatePass(113, 1, "1", "amy");
            var slip = new tsbPayDAO().getData(113, 1, 1, 113, 1);
            Assert.Equal("1", slip.tsbPassFlag);
            Assert.Equal("amy", slip.tsbPassUser);
            Assert.Equal(DateTime.Today, slip.tsbPassDTime);
        }

        [Fact]
        public void MemosAndUnfinishCauses_PerYearAndType()
        {
            var memos = new tsbMemoDAO();
            // A year and type with no memos starts at alias 001, returned as digits only although
            // stored aliases carry a leading character.
            Assert.Equal("001", memos.getNewAliasNo(113, "A"));
            memos.Add(new tsbMemo { tsbYear = 113, tsbMemoNo = 1, tsbType = "A", tsbAliasNo = "註009" });
            memos.Add(new tsbMemo { tsbYear = 113, tsbMemoNo = 2, tsbType = "A", tsbAliasNo = "註012" });
            memos.Add(new tsbMemo { tsbYear = 113, tsbMemoNo = 3, tsbType = "B", tsbAliasNo = "註030" });
            memos.Add(new tsbMemo { tsbYear = 113, tsbMemoNo = 4, tsbType = "B", tsbAliasNo = "註012" });
            var causes = new tsbUnfinishCauseDAO();
            causes.Add(new tsbUnfinishCause { tsbYear = 113, tsbUfCauseNo = 1, tsbType = "A" });
            causes.Add(new tsbUnfinishCause { tsbYear = 113, tsbUfCauseNo = 2, tsbType = "B" });
            memos.Save();
            causes.Save();

            memos = new tsbMemoDAO();
            // Type A's 009 and 012 give 013; type B's 030 is ignored, so numbering is per type.
            Assert.Equal("013", memos.getNewAliasNo(113, "A"));
            Assert.Equal(2, memos.getListCount(113, "A"));
            // Alias 註012 exists under both types, and the type picks memo 4 from B.
            Assert.Equal(4, memos.getData(113, "註012", "B").tsbMemoNo);
            Assert.Null(memos.getData(113, "註030", "A"));
            Assert.Null(memos.getData(113, 5));
            causes = new tsbUnfinishCauseDAO();
            Assert.Equal(1, causes.getListCount(113, "B"));
            Assert.Equal("B", causes.getData(113, 2).tsbType);
        }

        [Fact]
        public void Payees_SelectableListAndLookups()
        {
            var dao = new tsbPayeeDAO();
            dao.Add(new tsbPayee { tsbPayeeNo = "P1", tsbPayeeName = "甲", tsbPayeeKind = "2", StopFlag = "0" });
            dao.Add(new tsbPayee { tsbPayeeNo = "P2", tsbPayeeName = "乙", tsbPayeeKind = "2", StopFlag = "1" });
            dao.Add(new tsbPayee { tsbPayeeNo = "P3", tsbPayeeName = "丙", tsbPayeeKind = "1", StopFlag = "0" });
            dao.Save();

            dao = new tsbPayeeDAO();
            // Only P1 is listed: P2 differs from it only by StopFlag 1 and P3 only by kind 1. The
            // count agrees.
            Assert.Equal(new[] { "P1" }, dao.getList().Select(p => p.tsbPayeeNo));
            Assert.Equal(1, dao.getListCount());
            // getDataByName still finds P3, which the list leaves out.
            Assert.Equal("P3", dao.getDataByName("丙").tsbPayeeNo);
            Assert.Null(dao.getData("P9"));
        }

        [Fact]
        public void PrePayDetailsOffsetsAndTransfers()
        {
            var details = new tsbPrePayDtlDAO();
            details.Add(new tsbPrePayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPrePayYear = 113, tsbPrePayNo = 1 });
            details.Add(new tsbPrePayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPrePayYear = 113, tsbPrePayNo = 2 });
            details.Add(new tsbPrePayDtl { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 2, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPrePayYear = 113, tsbPrePayNo = 2 });
            var offsets = new tsbPayOffsetDAO();
            offsets.Add(new tsbPayOffset { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbEstimateNo = 1, tsbPrePayYear = 113, tsbPrePayNo = 2, tsbPayYear = 113, tsbPayNo = 3, tsbApplyNoEst = 7, tsbApplySeqEst = 8, tsbDecideNoEst = 9, tsbDecideSeqEst = 10 });
            var transfers = new tsbTransferDAO();
            transfers.Add(new tsbTransfer { tsbNewYear = 113, tsbNewApplyNo = 5, tsbNewApplySeq = 1, tsbNewDecideNo = 1, tsbNewDecideSeq = 1, tsbOldYear = 112, tsbOldApplyNo = 9, tsbKind = "1" });
            transfers.Add(new tsbTransfer { tsbNewYear = 113, tsbNewApplyNo = 5, tsbNewApplySeq = 2, tsbNewDecideNo = 1, tsbNewDecideSeq = 1, tsbOldYear = 112, tsbOldApplyNo = 9, tsbKind = "2" });
            details.Save();
            offsets.Save();
            transfers.Save();

            details = new tsbPrePayDtlDAO();
            // The short year picks the five-part line overload, which returns the two pre-pays of
            // 113/1/1 with number 2 first.
            Assert.Equal(new[] { 2, 1 }, details.getList((short)113, 1, 1, 1, 1).Select(d => d.tsbPrePayNo));
            // This overload keys on year, application, decision, pre-pay year and number, so
            // pre-pay 2 matches on both apply lines.
            Assert.Equal(2, details.getList(113, 1, 1, 113, 2).Count);
            Assert.Null(details.getData(113, 1, 2, 1, 1, 113, 1));
            offsets = new tsbPayOffsetDAO();
            // The six-argument form matches the Est fields 7, 8, 9 and 10 plus estimate 1. The
            // row's own line key finds nothing, while the ten-argument form uses the own key with
            // the pre-pay and pay keys.
            Assert.NotNull(offsets.getData(113, 7, 8, 9, 10, 1));
            Assert.Null(offsets.getData(113, 1, 1, 1, 1, 1));
            Assert.NotNull(offsets.getData(113, 1, 1, 1, 1, 1, 113, 2, 113, 3));
            transfers = new tsbTransferDAO();
            Assert.Equal(2, transfers.getCount(113, 5));
            Assert.Equal(2, transfers.getOldData(112, 9, "2").tsbNewApplySeq);
            Assert.Null(transfers.getNewData(113, 5, 3, 1, 1));
        }

        [Fact]
        public void Receipts_MaxSequenceAndTotal()
        {
            var dao = new tsbReceiptDAO();
            // GetMaxSeq gives 0 on an empty key and the largest receive sequence afterwards. Pay 1
            // holds 1 and 3, so it gives 3, and the row under pay 2 is not counted.
            Assert.Equal(0, dao.GetMaxSeq(113, 1, 1, 1, 1, 113, 1, 113, 1));
            dao.Add(new tsbReceipt { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPrePayYear = 113, tsbPrePayNo = 1, tsbPayYear = 113, tsbPayNo = 1, tsbReceiveSeq = 1, tsbKind = "1", tsbReceiveMoney = 100 });
            dao.Add(new tsbReceipt { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPrePayYear = 113, tsbPrePayNo = 1, tsbPayYear = 113, tsbPayNo = 1, tsbReceiveSeq = 3, tsbKind = "1", tsbReceiveMoney = null });
            dao.Add(new tsbReceipt { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbPrePayYear = 113, tsbPrePayNo = 1, tsbPayYear = 113, tsbPayNo = 2, tsbReceiveSeq = 1, tsbKind = "2", tsbReceiveMoney = 250 });
            dao.Save();

            dao = new tsbReceiptDAO();
            Assert.Equal(3, dao.GetMaxSeq(113, 1, 1, 1, 1, 113, 1, 113, 1));
            // 100 plus the null amount plus 250 from pay 2 gives 350.
            Assert.Equal(350m, dao.getMoney(113, 1, 1, 1, 1));
            Assert.Equal(0m, dao.getMoney(113, 2, 1, 1, 1));
            // Kind 1 under pay 1 has two rows.
            Assert.Equal(2, dao.getList(113, 1, 1, 1, 1, 113, 1, 113, 1, "1").Count);
            Assert.Null(dao.getData(113, 1, 1, 1, 1, 113, 1, 113, 1, 2));
        }

        [Fact]
        public void ReportInput_UpdateSavesTheNewValues()
        {
            var dao = new tsbRptInputDataDAO();
            dao.Add(new tsbRptInputDataM { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbSelfNum = 10, tsbOtherNumTot = 20, tsbStartDate = new DateTime(2024, 1, 1) });
            dao.Add(new tsbRptInputDataM { tsbYear = 113, tsbApplyNo = 2, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbSelfNum = 5 });
            dao.Save();

            dao = new tsbRptInputDataDAO();
            // Zero and empty dates in the edit keep the stored values.
            dao.Update(new tsbRptInputDataM { tsbYear = 113, tsbApplyNo = 1, tsbApplySeq = 1, tsbDecideNo = 1, tsbDecideSeq = 1, tsbSelfNum = 15, tsbEndDate = new DateTime(2024, 6, 30) });
            dao.Save();
            var row = new tsbRptInputDataDAO().getData(113, 1, 1, 1, 1);
            Assert.Equal(15m, row.tsbSelfNum);
            Assert.Equal(20m, row.tsbOtherNumTot);
            Assert.Equal(new DateTime(2024, 1, 1), row.tsbStartDate);
            Assert.Equal(new DateTime(2024, 6, 30), row.tsbEndDate);
            // The update changed the existing row rather than adding one, so two rows remain.
            Assert.Equal(2, new tsbRptInputDataDAO().getList().Count);
        }
    }
}
