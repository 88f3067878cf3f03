/*
 * Builds the carry-over list as a deferred query: each type "1" estimate is joined to its decided
 * line on the five-part case key, with the prepaid amount summed from tsbPrePayDtl, and the result
 * is filtered and sorted by Search.
 */
using System.Collections.Generic;
using System.Linq;

namespace ShareTable.DAO
{
    public partial class CarryOverDAO
    {
        /// <summary>
        /// 結轉保留清單: the year-end estimates (tsbEstimateType '1') with their decided line, the
        /// estimated amount and date, and what was prepaid on the case.
        /// </summary>
        public IQueryable<CarryOverView> get_List(Dictionary<string, string> SearchValue)
        {
            // These are inner joins, so an estimate with no decided line is dropped, and so is one
            // whose line lacks its tsbDecide or tsbApply row; a line with two type "1" estimates
            // gives two rows.
            var q = from e in _model.tsbEstimate
                    where e.tsbEstimateType == "1"
                    join l in DecideLineQuery.Lines(_model) on new { e.tsbYear, e.tsbApplyNo, e.tsbApplySeq, e.tsbDecideNo, e.tsbDecideSeq } equals new { l.tsbYear, l.tsbApplyNo, l.tsbApplySeq, l.tsbDecideNo, l.tsbDecideSeq }
                    select new CarryOverView
                    {
                        // tsbPreMoney sums every prepay row that shares these five key parts,
                        // whatever its prepay year and number; for example, rows of 300 and 200
                        // give 500.
                        tsbYear = l.tsbYear, tsbApplyNo = l.tsbApplyNo, tsbApplySeq = l.tsbApplySeq, tsbDecideNo = l.tsbDecideNo, tsbDecideSeq = l.tsbDecideSeq,
                        tsbApplyWordNum = l.tsbApplyWordNum, tsbPayeeNo = l.tsbPayeeNo, tsbPayeeName = l.tsbPayeeName, tsbMoney = l.tsbMoney,
                        tsbOutlayYear = l.tsbOutlayYear, tsbOutlayCode = l.tsbOutlayCode, tsbOutlayName = l.tsbOutlayName,
                        tsbWorkUnitNo = l.tsbWorkUnitNo, tsbWorkUserNo = l.tsbWorkUserNo, tsbWorkUnitName = l.tsbWorkUnitName,
                        tsbPlanCode = l.tsbPlanCode, tsbPlanName = l.tsbPlanName, tsbTrustSubsidyName = l.tsbTrustSubsidyName,
                        tsbEstimateMoney = e.tsbEstimateMoney, tsbDate = e.tsbEstimateDate,
                        tsbPreMoney = _model.tsbPrePayDtl.Where(p => p.tsbYear == e.tsbYear && p.tsbApplyNo == e.tsbApplyNo && p.tsbApplySeq == e.tsbApplySeq
                            && p.tsbDecideNo == e.tsbDecideNo && p.tsbDecideSeq == e.tsbDecideSeq).Sum(p => p.tsbMoney)
                    };
            return q.Search(SearchValue);
        }
    }
}
