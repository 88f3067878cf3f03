/*
 * Builds the entrusted-training parameter list as a private deferred query: each tsbficEntrustPara
 * row is inner-joined to its decided line with its two flags added, then filtered and sorted by
 * Search.
 */
using System.Collections.Generic;
using System.Linq;

namespace ShareTable.DAO
{
    public partial class tsbficEntrustParaDAO
    {
        /// <summary>
        /// 委訓參數清單: each entrusted-training parameter row with its decided line.
        /// </summary>
        private IQueryable<tsbficEntrustParaView> getLinq(Dictionary<string, string> SearchValue)
        {
            // Both sides are keyed by the same five parts, so each parameter row gives at most one
            // list row, and a row with no decided line gives none.
            var q = from e in _model.tsbficEntrustPara
                    join l in DecideLineQuery.Lines(_model) on new { e.tsbYear, e.tsbApplyNo, e.tsbApplySeq, e.tsbDecideNo, e.tsbDecideSeq } equals new { l.tsbYear, l.tsbApplyNo, l.tsbApplySeq, l.tsbDecideNo, l.tsbDecideSeq }
                    select new tsbficEntrustParaView
                    {
                        tsbYear = l.tsbYear, tsbApplyNo = l.tsbApplyNo, tsbApplySeq = l.tsbApplySeq, tsbDecideNo = l.tsbDecideNo, tsbDecideSeq = l.tsbDecideSeq,
                        tsbApplyWordNum = l.tsbApplyWordNum, tsbLastApplyWordNum = l.tsbLastApplyWordNum,
                        tsbPayeeNo = l.tsbPayeeNo, tsbPayeeName = l.tsbPayeeName, tsbPayeeKind = l.tsbPayeeKind, tsbMoney = l.tsbMoney,
                        tsbOutlayYear = l.tsbOutlayYear, tsbOutlayCode = l.tsbOutlayCode, tsbOutlayName = l.tsbOutlayName,
                        tsbWorkUnitName = l.tsbWorkUnitName, tsbWorkUnitNo = l.tsbWorkUnitNo, tsbWorkUserNo = l.tsbWorkUserNo, tsbDecideDate = l.tsbDecideDate,
                        tsbPlanCode = l.tsbPlanCode, tsbPlanName = l.tsbPlanName, tsbTrustSubsidyName = l.tsbTrustSubsidyName,
                        tsbPassFlag = e.tsbPassFlag, tsbSetFlag = e.tsbSetFlag
                    };
            // A text filter such as tsbPassFlag "Y" matches through Contains, so it also keeps any
            // longer flag value that contains Y.
            return q.Search(SearchValue);
        }
    }
}
