/*
 * Serves budget over-against data. get_List passes the caller's search values to getLinq and
 * returns one page of the result plus the total count. getView takes the getLinq result without
 * search values and picks one case by its five-part key. getData reads one tsbEstimateOverAgainst
 * row by the full key, including the estimate number. Add and Del mark such rows on the shared
 * _model context. tsbEstimateOverAgainstView and tsbEstMoneyView are serializable records handed
 * to callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;

using DBModel;

namespace ShareTable.DAO
{
    [System.ComponentModel.DataObject]
    public partial class tsbEstimateOverAgainstDAO : BaseDAO
    {
        #region tsbEstimateOverAgainstView
        [Serializable()]
        public class tsbEstimateOverAgainstView
        {
            public short tsbYear { get; set; }
            public int tsbApplyNo { get; set; }
            public int tsbApplySeq { get; set; }
            public int tsbDecideNo { get; set; }
            public short tsbDecideSeq { get; set; }
            public string tsbApplyWordNum { get; set; }
            public string tsbLastApplyWordNum { get; set; }
            public string tsbPlanCode { get; set; }
            public string tsbPlanName { get; set; }
            public Nullable<short> tsbOutlayYear { get; set; }
            public string tsbOutlayCode { get; set; }
            public string tsbOutlayName { get; set; }
            public string tsbPayeeNo { get; set; }
            public string tsbPayeeName { get; set; }
            public string tsbPayeeKind { get; set; }
            public string tsbWorkUnitNo { get; set; }
            public string tsbWorkUserNo { get; set; }
            public string tsbTrustSubsidyName { get; set; }
            public Nullable<System.DateTime> tsbEstimateDate { get; set; }
            public Nullable<decimal> tsbMoney { get; set; }
        }
        #endregion

        /// <summary>
        /// totalCount is taken before paging, so it counts every matching row, not just the page.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public IEnumerable<tsbEstimateOverAgainstView> get_List(Dictionary<string, string> SearchValue, int pPageIndex, int pPageSize, out int totalCount)
        {
            //取得搜尋值
            var iQ = getLinq(SearchValue);

            //總數量
            totalCount = iQ.Count();

            // The page index is zero-based: index 2 with size 10 skips 20 rows and returns rows 21
            // to 30. A page past the end comes back empty.
            iQ = iQ.Skip(pPageIndex * pPageSize).Take(pPageSize);
            return iQ;
        }

        public tsbEstimateOverAgainstView getView(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            // No search values are passed; the key conditions below pick the case, and null is
            // returned when nothing matches.
            var iQ = getLinq(null);
            iQ = iQ.Where(x => x.tsbYear == tsbYear
                            && x.tsbApplyNo == tsbApplyNo
                            && x.tsbApplySeq == tsbApplySeq
                            && x.tsbDecideNo == tsbDecideNo
                            && tsbDecideSeq == x.tsbDecideSeq);
            return iQ.FirstOrDefault();
        }

        //是主要用來回傳預算別金額
        [Serializable()]
        public class tsbEstMoneyView
        {
            public short tsbYear { get; set; }
            public int tsbApplyNo { get; set; }
            public int tsbApplySeq { get; set; }
            public int tsbDecideNo { get; set; }
            public short tsbDecideSeq { get; set; }
            public int tsbEstimateNo { get; set; }
            public string tsbEstimateType { get; set; }
            public Nullable<decimal> tsbEstimateMoney { get; set; }
            public Nullable<decimal> tsbEstiOverAgainstMoney { get; set; }
            public string tsbPassFlag { get; set; }
        }

        /// <summary>
        /// 案件預算超支登錄檔
        /// </summary>
        public DBModel.tsbEstimateOverAgainst getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq, Int32 tsbEstimateNo)
        {
            // The estimate number narrows the key to a single estimate line, so one row or null is
            // returned.
            var iQ = from d in _model.tsbEstimateOverAgainst
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbApplySeq == tsbApplySeq
                     && d.tsbDecideNo == tsbDecideNo
                     && tsbDecideSeq == d.tsbDecideSeq
                     && tsbEstimateNo == d.tsbEstimateNo
                     select d;
            return iQ.FirstOrDefault();
        }



        /// <summary>
        /// 案件預算超支登錄檔
        /// </summary>
        public void Add(DBModel.tsbEstimateOverAgainst data)
        {
            _model.tsbEstimateOverAgainst.AddObject(data);
        }

        public void Del(DBModel.tsbEstimateOverAgainst data)
        {
            // A null entity is ignored, so a getData result that found nothing can be passed
            // straight in.
            if (data != null)
                _model.tsbEstimateOverAgainst.DeleteObject(data);
        }
    }
}
