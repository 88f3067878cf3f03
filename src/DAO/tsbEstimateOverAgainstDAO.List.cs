/*
 * Builds the overrun list as a private deferred query: each tsbEstimateOverAgainst row is
 * inner-joined to its estimate and to its decided line, then filtered and sorted by Search.
 */
using System.Collections.Generic;
using System.Linq;

namespace ShareTable.DAO
{
    public partial class tsbEstimateOverAgainstDAO
    {
        /// <summary>
        /// 預算超支清單: each overrun record with its decided line and the date of its budget line.
        /// </summary>
        private IQueryable<tsbEstimateOverAgainstView> getLinq(Dictionary<string, string> SearchValue)
        {
            // The estimate join uses all six key parts, including tsbEstimateNo, and the line join
            // uses the first five. A record lacking either partner is dropped, and because both
            // partners' keys are unique, a record gives at most one row.
            var q = from o in _model.tsbEstimateOverAgainst
                    join e in _model.tsbEstimate on new { o.tsbYear, o.tsbApplyNo, o.tsbApplySeq, o.tsbDecideNo, o.tsbDecideSeq, o.tsbEstimateNo } equals new { e.tsbYear, e.tsbApplyNo, e.tsbApplySeq, e.tsbDecideNo, e.tsbDecideSeq, e.tsbEstimateNo }
                    join l in DecideLineQuery.Lines(_model) on new { o.tsbYear, o.tsbApplyNo, o.tsbApplySeq, o.tsbDecideNo, o.tsbDecideSeq } equals new { l.tsbYear, l.tsbApplyNo, l.tsbApplySeq, l.tsbDecideNo, l.tsbDecideSeq }
                    select new tsbEstimateOverAgainstView
                    {
                        // Only tsbEstimateDate comes from the estimate; tsbMoney is the decided
                        // line's amount, not the estimated one.
                        tsbYear = l.tsbYear, tsbApplyNo = l.tsbApplyNo, tsbApplySeq = l.tsbApplySeq, tsbDecideNo = l.tsbDecideNo, tsbDecideSeq = l.tsbDecideSeq,
                        tsbApplyWordNum = l.tsbApplyWordNum, tsbLastApplyWordNum = l.tsbLastApplyWordNum,
                        tsbPlanCode = l.tsbPlanCode, tsbPlanName = l.tsbPlanName,
                        tsbOutlayYear = l.tsbOutlayYear, tsbOutlayCode = l.tsbOutlayCode, tsbOutlayName = l.tsbOutlayName,
                        tsbPayeeNo = l.tsbPayeeNo, tsbPayeeName = l.tsbPayeeName, tsbPayeeKind = l.tsbPayeeKind,
                        tsbWorkUnitNo = l.tsbWorkUnitNo, tsbWorkUserNo = l.tsbWorkUserNo, tsbTrustSubsidyName = l.tsbTrustSubsidyName,
                        tsbEstimateDate = e.tsbEstimateDate, tsbMoney = l.tsbMoney
                    };
            return q.Search(SearchValue);
        }
    }
}
