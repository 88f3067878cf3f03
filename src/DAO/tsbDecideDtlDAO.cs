/*
 * Reads decision detail rows (tsbDecideDtl), keyed by year, apply number and sequence, and decide
 * number and sequence, and stages inserts and deletes on the inherited context. getData uses the
 * full key. getMoney, getList and getNewSeq work on the group sharing year, apply number and
 * decide number, across every apply sequence.
 */
using System;
using System.Linq;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// 補助核定明細DAO(tsbDecideDtlDAO)
    /// </summary>
    [System.ComponentModel.DataObject(true)]
    public class tsbDecideDtlDAO : BaseDAO
    {
        #region SELECT
        #region getData()

        /// <summary>
        /// 依年度、申請單號、申請項次、核定單號、核定項次取得核定明細物件
        /// </summary>
        /// <param name="tsbYear">年度</param>
        /// <param name="tsbApplyNo">申請單號</param>
        /// <param name="tsbApplySeq">申請項次</param>
        /// <param name="tsbDecideNo">核定單號</param>
        /// <param name="tsbDecideSeq">核定項次</param>
        /// <returns></returns>
        public tsbDecideDtl getData(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
        {

            // All five key parts must match; null when no detail does.
            var query = (from d in _model.tsbDecideDtl
                         where d.tsbYear == tsbYear
                            && d.tsbApplyNo == tsbApplyNo
                            && d.tsbApplySeq == tsbApplySeq
                             && d.tsbDecideNo == tsbDecideNo
                             && d.tsbDecideSeq == tsbDecideSeq
                         select d).FirstOrDefault();
            return query;
        }

        #endregion
        #region getMoney()

        /// <summary>
        /// tsbDecideDtl依年度、申請單號、核定單號讀取金額並傳回加總
        /// </summary>
        /// <param name="tsbYear">年度</param>
        /// <param name="tsbApplyNo">申請單號</param>
        /// <param name="tsbDecideNo">核定單號</param>
        /// <returns></returns>
        public decimal getMoney(int tsbYear, int tsbApplyNo, int tsbDecideNo)
        {
            var query = from d in _model.tsbDecideDtl
                        where d.tsbYear == tsbYear
                            && d.tsbApplyNo == tsbApplyNo
                            && d.tsbDecideNo == tsbDecideNo
                        select d;
            // The cast to decimal? lets SQL SUM over no rows come back as null, which becomes 0
            // instead of an exception. SUM skips null amounts, so details of 100, null and 250
            // give 350.
            decimal total = query.Sum(x => (decimal?)x.tsbMoney) ?? 0;
            return total;
        }

        #endregion
        #region getList()

        /// <summary>
        /// 取得核定明細
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbDecideNo"></param>
        /// <returns></returns>
        public System.Collections.Generic.List<tsbDecideDtl> getList(int tsbYear, int tsbApplyNo, int tsbDecideNo)
        {
            // Same group as getMoney; an empty list when nothing matches.
            var query = (from d in _model.tsbDecideDtl
                         where d.tsbYear == tsbYear
                             && d.tsbApplyNo == tsbApplyNo
                             && d.tsbDecideNo == tsbDecideNo
                         select d);
            return query.ToList();
        }

        #endregion
        #region getNewSeq()

        /// <summary>
        /// 取得新核定項次(最大核定項次加一)
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbDecideNo"></param>
        /// <returns></returns>
        public short getNewSeq(int tsbYear, int tsbApplyNo, int tsbDecideNo)
        {
            // Only the top row by decide sequence is fetched. Rows added through Add but not yet
            // saved are not in the database, so they are not counted.
            var query = (from d in _model.tsbDecideDtl
                        where d.tsbYear == tsbYear
                            && d.tsbApplyNo == tsbApplyNo
                            && d.tsbDecideNo == tsbDecideNo
                            orderby d.tsbDecideSeq descending
                            select d).FirstOrDefault();

            // An empty group starts at 1; otherwise the maximum plus one, e.g. sequences 1, 2, 5
            // give 6. Convert.ToInt16 throws OverflowException if the result passes 32767.
            if (query == null)
                return 1;
            else
                return Convert.ToInt16(query.tsbDecideSeq + 1);
        }

        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// 核定明細DAO建構
        /// </summary>
        public tsbDecideDtlDAO() { }
        #endregion
        #region INSERT
        /// <summary>
        /// 新增tsbDecideDtl
        /// </summary>
        /// <param name="data"></param>
        public void Add(tsbDecideDtl data)
        {
            // Only marks the entity as added; the insert happens when the context saves changes.
            _model.tsbDecideDtl.AddObject(data);
        }
        #endregion

        #region DELETE
        /// <summary>
        /// 刪除tsbDecideDtl
        /// </summary>
        /// <param name="data"></param>
        public void Del(tsbDecideDtl data)
        {
            // A null argument is ignored; otherwise the tracked entity is marked for deletion
            // until the context saves.
            if (data != null)
                _model.tsbDecideDtl.DeleteObject(data);
        }
        #endregion
    }
}
