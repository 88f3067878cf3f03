/*
 * Lists every decided line from DecideLineQuery.Lines with the amount of its application line
 * beside the decided amount, filtered and sorted by Search. get_List2 narrows that list to one
 * year.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShareTable.DAO
{
    public partial class EndCarryOverDAO
    {
        /// <summary>
        /// 年度結轉清單: the decided lines with the applied amount of their application line and
        /// the decided amount.
        /// </summary>
        public IQueryable<EndCarryOverView> get_List(Dictionary<string, string> SearchValue)
        {
            // This is a left join on year, apply number and seq, so a decided line with no
            // tsbApplyDtl row is still listed, only without an applied amount.
            var q = from l in DecideLineQuery.Lines(_model)
                    join a in _model.tsbApplyDtl on new { l.tsbYear, l.tsbApplyNo, l.tsbApplySeq } equals new { a.tsbYear, a.tsbApplyNo, a.tsbApplySeq } into ads
                    from a in ads.DefaultIfEmpty()
                    select new EndCarryOverView
                    {
                        tsbYear = l.tsbYear, tsbApplyNo = l.tsbApplyNo, tsbApplySeq = l.tsbApplySeq, tsbDecideNo = l.tsbDecideNo, tsbDecideSeq = l.tsbDecideSeq,
                        tsbApplyWordNum = l.tsbApplyWordNum, tsbLastApplyWordNum = l.tsbLastApplyWordNum,
                        tsbPayeeNo = l.tsbPayeeNo, tsbPayeeName = l.tsbPayeeName, tsbApyMoney = a.tsbMoney, tsbDecMoney = l.tsbMoney,
                        tsbOutlayYear = l.tsbOutlayYear, tsbOutlayCode = l.tsbOutlayCode, tsbOutlayName = l.tsbOutlayName,
                        tsbWorkUnitNo = l.tsbWorkUnitNo, tsbWorkUserNo = l.tsbWorkUserNo, tsbWorkUnitName = l.tsbWorkUnitName, tsbDecideDate = l.tsbDecideDate,
                        tsbPlanCode = l.tsbPlanCode, tsbPlanName = l.tsbPlanName, tsbTrustSubsidyName = l.tsbTrustSubsidyName
                    };
            // Search sorts through typed key selectors, so EndCarryOverView must keep tsbYear and
            // tsbDecideSeq as short and the other three key parts as int.
            return q.Search(SearchValue);
        }

        /// <summary>
        /// The same list for one year.
        /// </summary>
        public IQueryable<EndCarryOverView> get_List2(Int16 tsbYear)
        {
            // Passing null makes Search add no filter, only the case-key sort; for example,
            // tsbYear 100 then keeps just that year's lines.
            return get_List(null).Where(x => x.tsbYear == tsbYear);
        }
    }
}
