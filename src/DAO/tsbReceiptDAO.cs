/*
 * Reads and stages receipt rows (tsbReceipt). Each row belongs to a decision item, sits under a
 * payment identified by pre-pay year and number and transfer year and number, and is numbered
 * within it by tsbReceiveSeq. The lookups narrow by more and more of that key: getMoney by the
 * decision item alone, GetMaxSeq by item plus payment, getList by item, payment and kind, and
 * getData by the full key with receive sequence. Two serializable view classes flatten receipt,
 * decision and payment fields into single shapes.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// 旅費領據系統檔DAO(tsbReceiptDAO)
    /// </summary>
    [System.ComponentModel.DataObject(true)]
    public class tsbReceiptDAO : BaseDAO
    {

        #region Constructor

        public tsbReceiptDAO() { }
        /// <summary>
        /// Sharing the other DAO's model lets entities read through it be deleted here, because
        /// DeleteObject accepts only entities tracked by the same context. Adds and deletes from
        /// both DAOs are then saved together.
        /// </summary>
        public tsbReceiptDAO(BaseDAO baseDao) : base(baseDao) //使用已存在的_model物件，避免Closed Connect問題
        {
        }

        #endregion

        #region 擴充?

        /// <summary>
        /// 支付檢視物件
        /// </summary>
        [Serializable]
        public class RecView
        {
            /// <summary>
            /// 核定年度
            /// </summary>
            public short tsbYear { get; set; }
            /// <summary>
            /// 申請單號
            /// </summary>
            public int tsbApplyNo { get; set; }
            /// <summary>
            /// 申請項次
            /// </summary>
            public int tsbApplySeq { get; set; }
            /// <summary>
            /// 核定單號
            /// </summary>
            public int tsbDecideNo { get; set; }
            /// <summary>
            /// 核定項次
            /// </summary>
            public short tsbDecideSeq { get; set; }
            /// <summary>
            /// 付款年度
            /// </summary>
            public short tsbPrePayYear { get; set; }
            /// <summary>
            /// 付款號碼
            /// </summary>
            public int tsbPrePayNo { get; set; }
            /// <summary>
            /// 轉帳年度
            /// </summary>
            public short tsbPayYear { get; set; }
            /// <summary>
            /// 轉帳號碼
            /// </summary>
            public int tsbPayNo { get; set; }
            /// <summary>
            /// 工單(X404:文件編號)
            /// </summary>
            public int? FK_VisaNo { get; set; }
            /// <summary>
            /// 工單項次(X404:無用)
            /// </summary>
            public int? FK_DetailNo { get; set; }
            /// <summary>
            /// 交換號碼
            /// </summary>
            public string tsbExchNo { get; set; }
            /// <summary>
            /// 領據金額
            /// </summary>
            public decimal? tsbReceiveMoney { get; set; }
        }

        /// <summary>
        /// tsb_Receipt View
        /// </summary>
        [Serializable]
        public class tsbReceiptView
        {
            /// <summary>
            /// 年度
            /// </summary>
            public short tsbYear { get; set; }

            /// <summary>
            /// 申請單號
            /// </summary>
            public int tsbApplyNo { get; set; }

            /// <summary>
            /// 申請項次
            /// </summary>
            public int tsbApplySeq { get; set; }

            /// <summary>
            /// 文號
            /// </summary>
            public string tsbApplyWordNum { get; set; }

            /// <summary>
            /// 前期文號
            /// </summary>
            public string tsbLastApplyWordNum { get; set; }

            /// <summary>
            /// 核定單號
            /// </summary>
            public int tsbDecideNo { get; set; }

            /// <summary>
            /// 核定項次
            /// </summary>
            public short tsbDecideSeq { get; set; }

            /// <summary>
            /// 受款補助對象
            /// </summary>
            public string tsbPayeeNo { get; set; }

            /// <summary>
            /// 受款者姓名
            /// </summary>
            public string tsbPayeeName { get; set; }

            /// <summary>
            /// 補助金額
            /// </summary>
            public decimal? tsbMoney { get; set; }

            /// <summary>
            /// 補助標的費用
            /// </summary>
            public decimal? tsbFee { get; set; }

            /// <summary>
            /// 用途別科目年度
            /// </summary>
            public short? tsbOutlayYear { get; set; }

            /// <summary>
            /// 用途別科目代號
            /// </summary>
            public string tsbOutlayCode { get; set; }

            /// <summary>
            /// 用途別科目名稱
            /// </summary>
            public string tsbOutlayName { get; set; }

            /// <summary>
            /// 單位
            /// </summary>
            public string tsbWorkUnitNo { get; set; }

            /// <summary>
            /// 委辦教師
            /// </summary>
            public string tsbWorkUserNo { get; set; }

            /// <summary>
            /// 受款人類別
            /// </summary>
            public string tsbPayeeKind { get; set; }

            /// <summary>
            /// 核定日期
            /// </summary>
            public DateTime? tsbDecideDate { get; set; }

            /// <summary>
            /// 畫區計畫
            /// </summary>
            public string tsbPlanCode { get; set; }

            /// <summary>
            /// 畫區計畫全名
            /// </summary>
            public string tsbPlanName { get; set; }

            /// <summary>
            /// 補助費用別全名
            /// </summary>
            public string tsbTrustSubsidyName { get; set; }

            /// <summary>
            /// 領據金額
            /// </summary>
            public decimal? tsbReceiveMoney { get; set; }

            /// <summary>
            /// 轉帳年度
            /// </summary>
            public short tsbPayYear { get; set; }

            /// <summary>
            /// 轉帳號碼
            /// </summary>
            public int tsbPayNo { get; set; }

            /// <summary>
            /// 付款年度
            /// </summary>
            public short tsbPrePayYear { get; set; }

            /// <summary>
            /// 付款號碼
            /// </summary>
            public int tsbPrePayNo { get; set; }

            /// <summary>
            /// 排序號
            /// </summary>
            public int ViewNo { get; set; }

            /// <summary>
            /// 工單
            /// </summary>
            public int? FK_VisaNo { get; set; }

            /// <summary>
            /// 工單項次
            /// </summary>
            public int? FK_DetailNo { get; set; }

            /// <summary>
            /// 交換號碼
            /// </summary>
            public string tsbExchNo { get; set; }

            /// <summary>
            /// 核定類別
            /// </summary>
            public string tsbKind { get; set; }
        }

        #endregion

        #region SELECT

        #region getList()

        /// <summary>
        /// 取得支付檔
        /// </summary>
        /// <returns></returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public List<DBModel.tsbReceipt> getList(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq,
                                                                                        short tsbPrePayYear, int tsbPrePayNo, short tsbPayYear, int tsbPayNo, string tsbKind)
        {

            // Matches every key part except the receive sequence, plus the kind, so it returns all
            // receipts of one payment for one decision item and kind. GetMaxSeq and getData do not
            // filter by kind. The list is read at once and is empty, not null, when nothing
            // matches.
            var query = (from d in _model.tsbReceipt
                         where d.tsbYear == tsbYear &&
                                d.tsbApplyNo == tsbApplyNo &&
                                d.tsbApplySeq == tsbApplySeq &&
                                d.tsbDecideNo == tsbDecideNo &&
                                tsbDecideSeq == d.tsbDecideSeq &&
                                d.tsbPrePayYear == tsbPrePayYear &&
                                d.tsbPrePayNo == tsbPrePayNo &&
                                d.tsbPayYear == tsbPayYear &&
                                d.tsbPayNo == tsbPayNo &&
                                d.tsbKind == tsbKind
                         select d);
            return query.ToList();
        }
        #endregion
        #region getData()

        /// <summary>
        /// 取得支付檔
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbApplySeq"></param>
        /// <param name="tsbDecideNo"></param>
        /// <param name="tsbDecideSeq"></param>
        /// <param name="tsbPrePayYear"></param>
        /// <param name="tsbPrePayNo"></param>
        /// <param name="tsbPayYear"></param>
        /// <param name="tsbPayNo"></param>
        /// <param name="tsbReceiveSeq"></param>
        /// <returns></returns>
        public DBModel.tsbReceipt getData(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq,
                                                            short tsbPrePayYear, int tsbPrePayNo, short tsbPayYear, int tsbPayNo, int tsbReceiveSeq)
        {

            // Full key including the receive sequence, but without the kind filter that getList
            // applies; null when nothing matches.
            var query = (from d in _model.tsbReceipt
                         where d.tsbYear == tsbYear &&
                                d.tsbApplyNo == tsbApplyNo &&
                                d.tsbApplySeq == tsbApplySeq &&
                                d.tsbDecideNo == tsbDecideNo &&
                                tsbDecideSeq == d.tsbDecideSeq &&
                                d.tsbPrePayYear == tsbPrePayYear &&
                                d.tsbPrePayNo == tsbPrePayNo &&
                                d.tsbPayYear == tsbPayYear &&
                                d.tsbPayNo == tsbPayNo &&
                                d.tsbReceiveSeq == tsbReceiveSeq
                         select d).FirstOrDefault();

            return query;
        }
        #endregion
        #region GetMaxSeq()

        /// <summary>
        /// 取得最大項次
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbApplySeq"></param>
        /// <param name="tsbDecideNo"></param>
        /// <param name="tsbDecideSeq"></param>
        /// <param name="tsbPrePayYear"></param>
        /// <param name="tsbPrePayNo"></param>
        /// <param name="tsbPayYear"></param>
        /// <param name="tsbPayNo"></param>
        /// <returns></returns>
        public short GetMaxSeq(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq,
                                               short tsbPrePayYear, int tsbPrePayNo, short tsbPayYear, int tsbPayNo)
        {

            // Same filter as getList without kind, so receipts of every kind under this payment
            // count toward the maximum. Only the sequence column is selected, and the query stays
            // deferred.
            var list = (from rec in _model.tsbReceipt
                        where rec.tsbYear == tsbYear &&
                              rec.tsbApplyNo == tsbApplyNo &&
                              rec.tsbApplySeq == tsbApplySeq &&
                              rec.tsbDecideNo == tsbDecideNo &&
                              tsbDecideSeq == rec.tsbDecideSeq &&
                              rec.tsbPrePayYear == tsbPrePayYear &&
                              rec.tsbPrePayNo == tsbPrePayNo &&
                              rec.tsbPayYear == tsbPayYear &&
                              rec.tsbPayNo == tsbPayNo
                        select rec.tsbReceiveSeq);

            // Count() and Max() each send their own query to the database. An empty payment
            // returns 0 because Max over no rows would throw; one more than that result gives 1
            // for a payment's first receipt.
            if (list.Count() == 0)
                return 0;

            // e.g. existing receive sequences 1 and 3 give 3.
            return list.Max();
        }

        #endregion
        #region getMoney()

        /// <summary>
        /// 依申請、核定單號及核定項次，取得該筆所有付款金額加總
        /// </summary>
        /// <param name="tsbYear"></param>
        /// <param name="tsbApplyNo"></param>
        /// <param name="tsbApplySeq"></param>
        /// <param name="tsbDecideNo"></param>
        /// <param name="tsbDecideSeq"></param>
        /// <returns></returns>
        public decimal getMoney(short tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
        {
            // Counts receipts under every payment and kind of the decision item. Only the money
            // column is loaded, and it is summed in memory.
            List<decimal?> list = (from rec in _model.tsbReceipt
                                   where rec.tsbYear == tsbYear &&
                                         rec.tsbApplyNo == tsbApplyNo &&
                                         rec.tsbApplySeq == tsbApplySeq &&
                                         rec.tsbDecideNo == tsbDecideNo &&
                                         tsbDecideSeq == rec.tsbDecideSeq
                                   select rec.tsbReceiveMoney).ToList();

            // Enumerable.Sum over decimal? skips nulls and returns 0, never null, so .Value cannot
            // throw; e.g. 300, null and 200 give 500. The Count check returns the same 0 for no
            // rows.
            if (list.Count < 1)
                return 0;
            else
                return list.Sum().Value;
        }
        #endregion

        #endregion

        #region INSERT
        /// <summary>
        /// 新增tsbReceipt
        /// </summary>
        /// <param name="data"></param>
        public void Add(tsbReceipt data)
        {
            // Only marks the entity as added in the context; the insert happens when the context
            // saves changes.
            _model.tsbReceipt.AddObject(data);
        }
        #endregion

        #region DELETE
        /// <summary>
        /// 刪除tsbReceipt
        /// </summary>
        /// <param name="data"></param>
        public void Del(tsbReceipt data)
        {
            // A null argument is ignored; otherwise the entity, which must be tracked by this
            // context, is marked for deletion.
            if (data != null)
                _model.tsbReceipt.DeleteObject(data);
        }
        #endregion
    }
}
