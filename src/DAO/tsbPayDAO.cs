/*
 * Two data-access classes read and change payment records through the entity context `_model` that
 * both inherit from BaseDAO: tsbPayDtlDAO works on the detail rows (tsbPayDtl) and tsbPayDAO on
 * the payment rows (tsbPay). Single lookups filter on a composite key and take FirstOrDefault, and
 * list lookups run ToList. The fee totals group the filtered detail rows and sum tsbFee, returning
 * 0 when nothing matches. Add and Del only stage changes on the context, and updatePass is the one
 * method here that calls SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using DBModel;

namespace ShareTable.DAO
{
    /// <summary>
    /// DataObject(true) marks the class as a data source for design-time binding such as
    /// ObjectDataSource; its methods share the `_model` context from BaseDAO.
    /// </summary>
    [DataObject(true)]
    public class tsbPayDtlDAO : BaseDAO
    {
        /// <summary>
        /// 取得繳費單明細檔序號內容
        /// </summary>
        /// <param name="tsbYear">年度</param>
        /// <param name="tsbApplyNo">申報案號</param>
        /// <param name="tsbApplySeq">申報案件序號</param>
        /// <param name="tsbDecideNo">課徵核定編號</param>
        /// <param name="tsbDecideSeq">核定檔序號</param>
        /// <param name="tsbPayYear">繳款年度</param>
        /// <param name="tsbPayNo">繳款書編號</param>
        /// <returns></returns>
        public tsbPayDtl getData(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq, int tsbPayYear, int tsbPayNo)
        {
            // Matches on all seven key parts and returns null when no row matches; with no
            // ordering, the row picked among several matches is not fixed.
            tsbPayDtl item = _model.tsbPayDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbApplySeq == tsbApplySeq && d.tsbDecideNo == tsbDecideNo && d.tsbDecideSeq == tsbDecideSeq && d.tsbPayYear == tsbPayYear && d.tsbPayNo == tsbPayNo).FirstOrDefault();
            return item;
        }

        /// <summary>
        /// 取得申報案號對應的繳款書資料
        /// </summary>
        /// <param name="tsbYear">稅籍年度</param>
        /// <param name="tsbApplyNo">申報案號</param>
        /// <param name="tsbDecideNo">課徵核定編號</param>
        /// <param name="tsbDecideSeq">核定檔序號</param>
        /// <returns>因為1.可能會重下版號，2.token可能會使用校正金額來核定，故改用這個方法</returns>
        public tsbPayDtl getData(short tsbYear, int tsbApplyNo, int tsbDecideNo, int tsbDecideSeq)
        {
            // This overload takes tsbYear as short, so an int variable must be cast; it ignores
            // apply seq, pay year and pay number and returns the first detail row for the
            // decision, whichever version or payment it belongs to.
            tsbPayDtl item = _model.tsbPayDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbDecideNo == tsbDecideNo && d.tsbDecideSeq == tsbDecideSeq ).FirstOrDefault();
            return item;
        }       

        /// <summary>
        /// 依年度申報編號課徵核定編號取得所有
        /// </summary>
        /// <param name="tsbYear">年度</param>
        /// <param name="tsbApplyNo">經辦案號</param>
        /// <param name="tsbDecideNo">核定文號</param>
        /// <returns></returns>
        public List<tsbPayDtl> getList(int tsbYear, int tsbApplyNo, int tsbDecideNo)
        {
            // ToList runs the query at once and gives an empty list, not null, when nothing
            // matches.
            List<tsbPayDtl> item = _model.tsbPayDtl.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbDecideNo == tsbDecideNo).ToList();
            return item;
        }

        /// <summary>
        /// 取得繳款書核定部分的總數
        /// </summary>
        /// <param name="tsbYear">稅籍年度</param>
        /// <param name="tsbApplyNo">經辦案號</param>
        /// <param name="tsbApplySeq">申報案件序號</param>
        /// <param name="tsbDecideNo">核定文號</param>
        /// <param name="tsbDecideSeq">核定檔序號</param>
        /// <returns></returns>
        public int getTsbFee(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
        {
            // The group key repeats the five filter fields, so there is at most one group; for
            // matching rows with tsbFee 100 and 250 the projected FeeView carries 350.
            var retItem = (from d in _model.tsbPayDtl
                           where d.tsbYear == tsbYear &&
                                 d.tsbApplyNo == tsbApplyNo &&
                                 d.tsbApplySeq == tsbApplySeq &&
                                 d.tsbDecideNo == tsbDecideNo &&
                                 d.tsbDecideSeq == tsbDecideSeq
                           group d by new
                           {
                               d.tsbYear,
                               d.tsbApplyNo,
                               d.tsbApplySeq,
                               d.tsbDecideNo,
                               d.tsbDecideSeq
                           }
                           into tmp
                           select new FeeView
                           {
                               tsbYear = tmp.Key.tsbYear,
                               tsbApplyNo = tmp.Key.tsbApplyNo,
                               tsbApplySeq = tmp.Key.tsbApplySeq,
                               tsbDecideNo = tmp.Key.tsbDecideNo,
                               tsbDecideSeq = tmp.Key.tsbDecideSeq,
                               tsbFee = tmp.Sum(x => x.tsbFee)
                           }).FirstOrDefault();
            // No matching rows means no group and a null retItem, which returns 0; otherwise the
            // decimal? sum goes through DBConver.ToInt.
            return (retItem == null) ? 0 : DBConver.ToInt(retItem.tsbFee);
        }

        /// <summary>
        /// 取得繳款書核定部分的總數(可能兩個以上案件同時繳款)
        /// </summary>
        /// <param name="tsbYear">稅籍年度</param>
        /// <param name="tsbApplyNo">經辦案號</param>        
        /// <returns></returns>
        public int getTsbFee(int tsbYear, int tsbApplyNo)
        {
            // Only year and apply number are grouped, so fees from every decision and sequence of
            // the case are added together, e.g. decisions of 100 and 200 give 300.
            var retItem = (from d in _model.tsbPayDtl
                           where d.tsbYear == tsbYear &&
                                 d.tsbApplyNo == tsbApplyNo                                 
                           group d by new
                           {
                               d.tsbYear,
                               d.tsbApplyNo                               
                           }
                           into tmp
                           select new FeeView
                           {
                               tsbYear = tmp.Key.tsbYear,
                               tsbApplyNo = tmp.Key.tsbApplyNo,                               
                               tsbFee = tmp.Sum(x => x.tsbFee)
                           }).FirstOrDefault();
            return (retItem == null) ? 0 : DBConver.ToInt(retItem.tsbFee);
        }

        /// <summary>
        /// 令DbContext增加data物件
        /// </summary>
        /// <param name="data">資料物件</param>
        public void Add(tsbPayDtl data)
        {
            // AddObject only stages the insert; nothing is written until SaveChanges runs on the
            // same context, as in updatePass.
            _model.tsbPayDtl.AddObject(data);
        }

        /// <summary>
        /// 令DbContext刪除data物件        
        /// </summary>
        /// <param name="data">資料物件</param>
        public void Del(tsbPayDtl data)
        {
            // A null argument is skipped, so a getData result that found no row can be passed
            // straight in.
            if (data != null)
                _model.tsbPayDtl.DeleteObject(data);
        }

        /// <summary>
        /// Holds the grouped projection used by both getTsbFee overloads; the second overload fills
        /// only year, apply number and fee, leaving the others at 0.
        /// </summary>
        [Serializable]
        public class FeeView
        {
            public Int16 tsbYear { get; set; }
            public Int32 tsbApplyNo { get; set; }
            public Int32 tsbApplySeq { get; set; }
            public Int32 tsbDecideNo { get; set; }
            public Int16 tsbDecideSeq { get; set; }
            public decimal? tsbFee { get; set; }
        }
    }

    /// <summary>
    /// Same binding mark and shared context as the detail class, here over the tsbPay rows.
    /// </summary>
    [DataObject(true)]
    public class tsbPayDAO : BaseDAO
    {
        /// <summary>
        /// 取得一筆基本資料
        /// </summary>
        /// <param name="tsbYear">稅籍年度</param>
        /// <param name="tsbApplyNo">申報案號</param>
        /// <returns>一筆基本資料</returns>
        public tsbPay getData(int tsbYear, int tsbApplyNo)
        {
            // Matches only year and apply number; when several pay rows share them, as getList can
            // show, the one returned is not fixed.
            tsbPay item = _model.tsbPay.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).FirstOrDefault();
            return item;
        }

        /// <summary>
        /// 取得一筆基本資料
        /// </summary>
        /// <param name="tsbYear">年度</param>
        /// <param name="tsbApplyNo">申報編號</param>
        /// <param name="tsbDecideNo">核定文號</param>
        /// <param name="tsbPayYear">繳款年度</param>
        /// <param name="tsbPayNo">繳款書編號</param>
        /// <returns>繳費單</returns>
        public tsbPay getData(int tsbYear, int tsbApplyNo, int tsbDecideNo, int tsbPayYear, int tsbPayNo)
        {
            // Narrows to one payment by decision and pay number, returning null when none matches.
            tsbPay item = _model.tsbPay.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo && d.tsbDecideNo == tsbDecideNo && d.tsbPayYear == tsbPayYear && d.tsbPayNo == tsbPayNo).FirstOrDefault();
            return item;
        }

        /// <summary>
        /// 取得基本資料
        /// </summary>
        /// <param name="tsbYear">稅籍年度</param>
        /// <param name="tsbApplyNo">申報案號</param>
        /// <returns>基本資料</returns>
        public List<tsbPay> getList(int tsbYear, int tsbApplyNo)
        {
            // Returns every pay row of the case, or an empty list.
            List<tsbPay> item = _model.tsbPay.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).ToList();
            return item;
        }        

        /// <summary>
        /// 過帳
        /// </summary>
        /// <param name="tsbYear">稅籍年度</param>
        /// <param name="tsbApplyNo">申報編號</param>
        /// <param name="tsbPassFlag">過帳否</param>
        public void updatePass(int tsbYear, int tsbApplyNo, string tsbPassFlag, string tmpPassUser)
        {
            // Only the first matching row is changed; other pay rows with the same year and apply
            // number keep their pass flag.
            var item = _model.tsbPay.Where(d => d.tsbYear == tsbYear && d.tsbApplyNo == tsbApplyNo).FirstOrDefault();
            item.tsbPassFlag = tsbPassFlag;
            item.tsbPassUser = tmpPassUser;
            // DateTime.Now.Date keeps the local date and sets the time to midnight, so a posting
            // at 15:30 stores 00:00.
            item.tsbPassDTime = DateTime.Now.Date;
            // SaveChanges commits every pending change on the context, including any Add or Del
            // staged earlier on it.
            _model.SaveChanges();
        }

        /// <summary>
        /// 令DbContext增加data物件
        /// </summary>
        /// <param name="data">資料物件</param>
        public void Add(tsbPay data)
        {
            // Staged only, like the detail Add; a later SaveChanges writes it.
            _model.tsbPay.AddObject(data);
        }

        /// <summary>
        /// 令DbContext刪除data物件        
        /// </summary>
        /// <param name="data">資料物件</param>
        public void Del(tsbPay data)
        {
            // Null is ignored here as in the detail Del, and the delete waits for SaveChanges.
            if (data != null)
                _model.tsbPay.DeleteObject(data);
        }
    }
}
