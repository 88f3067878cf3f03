/*
 * Reads and stages budget detail rows in tsbEstimate that are keyed by year, apply number and
 * sequence, and decide number and sequence. It also sums payment amounts from tsbPayDtl for the
 * same key. The getData overloads narrow that key by estimate number or estimate type, or loosen
 * it by dropping the apply sequence. getNewEstimateNo picks the number for a new row before Add
 * stages it. Add and Del only mark entities on the shared _model context. tsbEstimateView is a
 * serializable flat record of case, payee, outlay, plan and work-unit fields.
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
    public class tsbEstimateDAO : BaseDAO
    {
        #region tsbEstimateView
        [Serializable()]
        public class tsbEstimateView
        {
            public Int16 tsbYear { get; set; }
            public Int32 tsbApplyNo { get; set; }
            public Int32 tsbApplySeq { get; set; }
            public String tsbApplyWordNum { get; set; }
            public String tsbLastApplyWordNum { get; set; }
            public Int32 tsbDecideNo { get; set; }
            public Int16 tsbDecideSeq { get; set; }
            public String tsbPayeeNo { get; set; }
            public String tsbPayeeName { get; set; }
            public Decimal? tsbMoney { get; set; }
            public Int16? tsbOutlayYear { get; set; }
            public String tsbOutlayCode { get; set; }
            public String tsbOutlayName { get; set; }
            public String tsbWorkUnitNo { get; set; }
            public String tsbWorkUserNo { get; set; }
            public String tsbPayeeKind { get; set; }
            public DateTime? tsbDecideDate { get; set; }
            public String tsbPlanCode { get; set; }
            public String tsbPlanName { get; set; }
            public String tsbTrustSubsidyName { get; set; }//委訓單位
        }
        #endregion

        /// <summary>
        /// Returns every estimate row for the five-part key, ordered by estimate type, or an empty
        /// list when none match.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public List<DBModel.tsbEstimate> getList(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            var iQ = from d in _model.tsbEstimate
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbApplySeq == tsbApplySeq
                     && d.tsbDecideNo == tsbDecideNo
                     && tsbDecideSeq == d.tsbDecideSeq
                     orderby d.tsbEstimateType
                     select d;
            return iQ.ToList();
        }

        /// <summary>
        /// 計劃編號跟流水號不取,使用撥款編號和核定號去關聯
        /// </summary>
        public DBModel.tsbEstimate getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq, Int32 tsbEstimateNo)
        {
            // The estimate number completes the key, so one row is expected; null is returned when
            // it is absent.
            var iQ = from d in _model.tsbEstimate
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbApplySeq == tsbApplySeq
                     && d.tsbDecideNo == tsbDecideNo
                     && d.tsbDecideSeq == tsbDecideSeq
                     && d.tsbEstimateNo == tsbEstimateNo
                     select d;
            return iQ.FirstOrDefault();
        }

        /// <summary>
        /// 計劃編號跟流水號不取,使用撥款編號和核定號去關聯
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbApplySeq"></param>
        /// <param name="tsbDecideNo"></param>
        /// <param name="tsbDecideSeq"></param>
        /// <param name="tsbEstimateType">預算別(馬上用記得攜帶一起queryString)</param>
        public DBModel.tsbEstimate getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq, String tsbEstimateType)
        {
            // Selects by estimate type instead of number. Every matching row has the same type, so
            // the ordering does not decide which row comes first when several share it.
            var iQ = from d in _model.tsbEstimate
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbApplySeq == tsbApplySeq
                     && d.tsbDecideNo == tsbDecideNo
                     && d.tsbDecideSeq == tsbDecideSeq
                     && d.tsbEstimateType == tsbEstimateType
                     orderby d.tsbEstimateType
                     select d;
            return iQ.FirstOrDefault();
        }

        /// <summary>
        /// 計劃編號跟流水號不取,使用撥款編號和核定號去關聯
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbDecideNo"></param>
        /// <param name="tsbDecideSeq"></param>
        public DBModel.tsbEstimate getData(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            // Without the apply sequence several rows can match, and because there is no ordering
            // the query does not fix which one comes back.
            var iQ = from d in _model.tsbEstimate
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbDecideNo == tsbDecideNo
                     && d.tsbDecideSeq == tsbDecideSeq
                     select d;
            return iQ.FirstOrDefault();
        }

        /// <summary>
        /// 新增時先取得下一個最大的預算明細的預算號碼
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbApplySeq"></param>
        /// <param name="tsbDecideNo"></param>
        /// <param name="tsbDecideSeq"></param>
        public int getNewEstimateNo(Int32 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            // Rows are sorted by estimate number, highest first, so the first row holds the
            // highest number in use.
            var iQ = from d in _model.tsbEstimate
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbApplySeq == tsbApplySeq
                     && d.tsbDecideNo == tsbDecideNo
                     && d.tsbDecideSeq == tsbDecideSeq
                     orderby d.tsbEstimateNo descending
                     select d;
            var idata = iQ.FirstOrDefault();
            // Returns one more than the highest number, so 1, 2 and 5 give 6 and gaps are not
            // reused. A key with no rows starts at 1.
            if (idata == null)
                return 1;
            else
                return Convert.ToInt32(idata.tsbEstimateNo + 1);
        }

        /// <summary>
        /// 取得歷年用於計算的撥款分配的總金額
        /// </summary>
        /// <returns></returns>
        public decimal getMoney(Int16 tsbYear, Int32 tsbApplyNo, Int32 tsbApplySeq, Int32 tsbDecideNo, Int32 tsbDecideSeq)
        {
            var iQ = from d in _model.tsbPayDtl
                     where d.tsbYear == tsbYear
                     && d.tsbApplyNo == tsbApplyNo
                     && d.tsbApplySeq == tsbApplySeq
                     && d.tsbDecideNo == tsbDecideNo
                     && tsbDecideSeq == d.tsbDecideSeq
                     select d.tsbMoney;
            // The amounts are loaded and then summed in memory. The nullable Sum skips nulls, so
            // 100, null and 250 give 350.
            var iList = iQ.ToList();
            // A key with no payment rows gives 0.
            if (iList.Count < 1)
                return 0;
            else
                return iList.Sum().Value;
        }

        /// <summary>
        /// 案件預算明細檔
        /// </summary>
        public void Add(DBModel.tsbEstimate data)
        {
            // Only marks the entity for insertion on _model; the row is written when that context
            // saves its changes.
            _model.tsbEstimate.AddObject(data);
        }

        public void Del(DBModel.tsbEstimate data)
        {
            // A null entity is ignored, so a getData result that found nothing can be passed in
            // directly.
            if (data != null)
                _model.tsbEstimate.DeleteObject(data);
        }
    }
}
