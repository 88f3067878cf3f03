/*
 * Reads, stages and deletes actVisa rows through the _model context inherited from BaseDAO, keyed
 * on acmYear plus acmNo, and runs one raw SQL query that joins actMain to actVisa for a paged
 * yearly listing. getData returns one matching entity or null, and get_List returns every match.
 * Add, Del and DelAll only mark changes on _model and none of them saves, so the changes reach the
 * database only when the context is saved elsewhere. The nested view classes give row shapes, and
 * actMixVisaView carries acmWordNum from actMain on top of the visa columns.
 */
using System;
using System.Collections.Generic;
using DBModel;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using ShareTable;
using System.Data.SqlClient;
using System.Data.Common;

namespace ShareTable.DAO
{
    /// <summary>
    /// DataObject(true) from System.ComponentModel exposes this class to design-time data source
    /// tools as a data object.
    /// </summary>
    [DataObject(true)]
    public class actVisaDAO : BaseDAO
    {

        /// <summary>
        /// 取得 Model 資料
        /// </summary>
        /// <param name="acmYear">年度</param>
        /// <param name="acmNo">內控號</param>
        public actVisa getData(Int32 acmYear, Int32 acmNo)
        {
            // FirstOrDefault gives null when no row has this year and number. With no ordering,
            // which row comes back if several share the key is not fixed.
            var query = (from d in _model.actVisa
                         where
                             d.acmYear == acmYear
                        && d.acmNo == acmNo

                         select d).FirstOrDefault();

            return query;
        }

        #region 自訂參數

        /// <summary>
        /// Has the same properties as actMixVisaView without acmWordNum.
        /// </summary>
        public class actVisaView
        {

            public Int32 acmNo { get; set; }
            public Nullable<Int32> acmNoPrv { get; set; }
            public Int16 acmYear { get; set; }
            public string acvAccKind { get; set; }
            public string acvBgtDepCode { get; set; }
            public string acvBgtKind { get; set; }
            public string acvBgtKindSet { get; set; }
            public Nullable<short> acvBgtMonth { get; set; }
            public string acvBgtSourceCode { get; set; }
            public Nullable<short> acvBgtYear { get; set; }
            public string acvBizCode { get; set; }
            public string acvCostKind { get; set; }
            public string acvDesc { get; set; }
            public string acvGroupPay { get; set; }
            public string acvMemo { get; set; }
            public Nullable<decimal> acvMoney { get; set; }
            public string acvNextYearFlag { get; set; }
            public Int32 acvNo { get; set; }
            public string acvOutlayCode { get; set; }
            public string acvOutlayCodePN { get; set; }
            public Nullable<short> acvOutlayYear { get; set; }
            public Nullable<decimal> acvPassAdjustMoney { get; set; }
            public Nullable<decimal> acvPassMoney { get; set; }
            public string acvPlanCateCode { get; set; }
            public string acvPlanCode { get; set; }
            public string acvPlanCodePN { get; set; }
            public string acvPrePayFlag { get; set; }
            public string acvPrePayKind { get; set; }
            public Nullable<decimal> acvPrePayMoney { get; set; }
            public string inspect { get; set; }


        }
        /// <summary>
        /// Row shape returned by getDataJoinactPayVisa. acmWordNum comes from actMain and every
        /// other property from V.*. A property whose name matches no returned column is not filled
        /// from the query.
        /// </summary>
        public class actMixVisaView
        {

            public string acmWordNum { get; set; } 

            public Int32 acmNo { get; set; }
            public Nullable<Int32> acmNoPrv { get; set; }
            public Int16 acmYear { get; set; }
            public string acvAccKind { get; set; }
            public string acvBgtDepCode { get; set; }
            public string acvBgtKind { get; set; }
            public string acvBgtKindSet { get; set; }
            public Nullable<short> acvBgtMonth { get; set; }
            public string acvBgtSourceCode { get; set; }
            public Nullable<short> acvBgtYear { get; set; }
            public string acvBizCode { get; set; }
            public string acvCostKind { get; set; }
            public string acvDesc { get; set; }
            public string acvGroupPay { get; set; }
            public string acvMemo { get; set; }
            public Nullable<decimal> acvMoney { get; set; }
            public string acvNextYearFlag { get; set; }
            public Int32 acvNo { get; set; }
            public string acvOutlayCode { get; set; }
            public string acvOutlayCodePN { get; set; }
            public Nullable<short> acvOutlayYear { get; set; }
            public Nullable<decimal> acvPassAdjustMoney { get; set; }
            public Nullable<decimal> acvPassMoney { get; set; }
            public string acvPlanCateCode { get; set; }
            public string acvPlanCode { get; set; }
            public string acvPlanCodePN { get; set; }
            public string acvPrePayFlag { get; set; }
            public string acvPrePayKind { get; set; }
            public Nullable<decimal> acvPrePayMoney { get; set; }
            public string inspect { get; set; }

        }

        #endregion

        /// <summary>
        /// 取得actVisa,供reDataDisplay 的明細使用
        /// </summary>
        /// <param name="acmYear">年度</param>
        /// <param name="acmNo">ActMainNo</param>
        public List<actVisa> get_List(Int32 acmYear, Int32 acmNo)
        {
            // The query is deferred until ToList runs. No match yields an empty list, not null.
            var query = from d in _model.actVisa
                        where
                          d.acmYear == acmYear
                        && d.acmNo == acmNo
                        select d;

            return query.ToList<actVisa>();
        }

       /// <summary>
        /// 依年度及內控號刪除應付憑證
        /// </summary>
        /// <param name="acmYear">年度</param>
        /// <param name="acmNo">內控號</param>
        public void DelAll(Int32 acmYear, Int32 acmNo)
        {

            // Uses the same key filter as get_List, so it removes exactly the rows get_List would
            // return.
            var query = from d in _model.actVisa
                        where

                            d.acmYear == acmYear
                        && d.acmNo == acmNo

                        select d;

            // ToList reads every row first, so the loop never enumerates a query while the set it
            // reads is being changed. DeleteObject only marks each entity as deleted until the
            // context is saved.
            foreach (actVisa row in query.ToList())
                _model.actVisa.DeleteObject(row);

        }
       /// <summary>
        /// 增加 Model
        /// </summary>
        /// <param name="data">DBModel.actVisa</param>
        public void Add(actVisa data)
        {
            // AddObject stages the entity as an insert on the context. No row is written until the
            // context is saved.
            _model.actVisa.AddObject(data);

        }

        /// <summary>
        /// 刪除 Model
        /// </summary>
        /// <param name="data">DBModel.actVisa</param>
        public void Del(actVisa data)
        {
            // The null check lets a caller pass getData's result directly, so a missing row leaves
            // nothing to delete.
            if (data != null)
                _model.actVisa.DeleteObject(data);
        }


        /// <summary>
        /// 取得該年度每一筆憑證資料(分頁)
        /// </summary>
        /// <param name="SearchValue">The search value.</param>
        public virtual IEnumerable<actMixVisaView> getDataJoinactPayVisa(Dictionary<string, string> SearchValue, int pPageIndex, int pPageSize)
        {

            // A missing tsbYear key throws KeyNotFoundException and non-numeric text throws
            // FormatException. A null value converts to 0 and matches no real year.
            short wYear = Convert.ToInt16(SearchValue["tsbYear"]);
 

            // The year goes in as a SqlParameter bound to @acmYear and is never spliced into the
            // SQL text.
            SqlParameter[] ps = new SqlParameter[]{
                new SqlParameter{ ParameterName = "acmYear", Value = wYear} 
            };

            // The inner join drops actMain rows with no visa lines. The LEFT JOINs add no selected
            // columns, but a code table holding the same code twice repeats rows. Only main rows
            // whose acmFormName and acmKidNum are both null or empty are kept, and the budget unit
            // falls back to the work unit when acmBgtUnitNo is null.
            string strSQL = @"select 
M.acmWordNum,V.*

from 
actMain M Join actVisa V ON M.acmYear = V.acmYear AND V.acmNo = M.acmNo
LEFT  JOIN codDepartName WD ON
                            M.acmWorkUnitNo = WD.dptCode
LEFT  JOIN codDepartName BD ON
                         IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo)   = BD.dptCode
LEFT  JOIN codAccKindName K On 
                         IsNull( V.acvAccKind,'') = K.accKind
Left Join codVisaKind VK On
                         M.acmVisaKindCode=VK.vskCode  
Left Join codProdMethod PM On
                        M.acmProdMethodCode=PM.pcmCode  
Left Join codBaseItems BI On
                       M.acmProdDepCode=BI.baiCode 
					   And M.acmBaseItemsKindCode=BI.bakCode    




WHERE 1 = 1   
And   M.acmYear =@acmYear 
And
 ( 1=1
 And ISNULL(M.acmFormName,'') = '' 
 And IsNull(M.acmKidNum, '') =''
 ) 

";


            // The whole year's joined result is loaded into memory before paging, so every call
            // reads all matching rows regardless of page size. The columns come back as acmWordNum
            // plus V.*, so they are mapped onto actMixVisaView by name, and are put in key order so
            // that every call pages the same way.
            var query = this.ExecQuery<actMixVisaView>(strSQL, ps).OrderBy(x => x.acmNo).ThenBy(x => x.acvNo).ToList();

            // pPageIndex is zero-based. For example, index 2 with size 10 skips 20 rows and
            // returns rows 21 to 30, and size 0 returns an empty page. A negative index or size
            // returns null instead of a sequence, so callers must test for null.
            if (pPageIndex > -1 && pPageSize > -1)
                return query.Skip(pPageIndex * pPageSize).Take(pPageSize);
            else
                return null;


        }

    }
}
