/*
 * Builds the inspection list as a deferred query: each tsbInspect row is joined to its decided
 * line, the work user's name is looked up in sysBaseUser, and the result is filtered and sorted by
 * Search.
 */
using System.Collections.Generic;
using System.Linq;

namespace ShareTable.DAO
{
    public partial class tsbInspectDAO
    {
        /// <summary>
        /// 查核清單: each inspection record with its decided line; the work user's name is the
        /// system user whose alias is the work user number.
        /// </summary>
        public IQueryable<tsbInspectView> get_List(Dictionary<string, string> SearchValue)
        {
            // The user join is a left join on usrAlias, so an unmatched work user number leaves
            // the name empty; if two users share one alias, the inspection is listed twice.
            var q = from i in _model.tsbInspect
                    join l in DecideLineQuery.Lines(_model) on new { i.tsbYear, i.tsbApplyNo, i.tsbApplySeq, i.tsbDecideNo, i.tsbDecideSeq } equals new { l.tsbYear, l.tsbApplyNo, l.tsbApplySeq, l.tsbDecideNo, l.tsbDecideSeq }
                    join u in _model.sysBaseUser on l.tsbWorkUserNo equals u.usrAlias into us
                    from u in us.DefaultIfEmpty()
                    select new tsbInspectView
                    {
                        tsbYear = l.tsbYear, tsbApplyNo = l.tsbApplyNo, tsbApplySeq = l.tsbApplySeq, tsbDecideNo = l.tsbDecideNo, tsbDecideSeq = l.tsbDecideSeq,
                        tsbApplyWordNum = l.tsbApplyWordNum, tsbPayeeName = l.tsbPayeeName, tsbMoney = l.tsbMoney,
                        tsbOutlayYear = l.tsbOutlayYear, tsbOutlayCode = l.tsbOutlayCode, tsbOutlayName = l.tsbOutlayName,
                        tsbWorkUnitName = l.tsbWorkUnitName, tsbWorkUnitNo = l.tsbWorkUnitNo, tsbWorkUserName = u.usrName,
                        tsbPlanCode = l.tsbPlanCode, tsbPlanName = l.tsbPlanName, tsbTrustSubsidyName = l.tsbTrustSubsidyName
                    };
            // Each search key must name a tsbInspectView property, and tsbWorkUserName is matched
            // by substring like any other text property.
            return q.Search(SearchValue);
        }
    }
}
