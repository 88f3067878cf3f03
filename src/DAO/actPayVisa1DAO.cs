/*
 * Gives data access to actPayVisa1 rows through the inherited _model context and builds an audit
 * listing of payment-visa amounts for one year. getList reads the full set, getData finds one row
 * by twelve key values, and Add and Del stage an insert or delete until the shared context is
 * saved. getDataJoinactPayVisa instead runs raw SQL through ExecQuery. It merges rows drawn from
 * actPayVisa and actPayVisa1 into actPayVisa1View objects and pages them in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBModel;
using System.ComponentModel;
using System.Data.SqlClient;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class actPayVisa1DAO : BaseDAO
    {
        #region 查詢

        /// <summary>
        /// 查詢actPayVisa1全部資料
        /// </summary>
        public virtual List<actPayVisa1> getList()
        {
            // ToList runs the query at once and returns every actPayVisa1 row.
            var q = from actPayVisa1Model in _model.actPayVisa1
                    select actPayVisa1Model;

            return q.ToList();
        }

        /// <summary>
        /// 查詢特定actPayVisa1資料
        /// </summary>
        public virtual actPayVisa1 getData(
int acmNo, 
short acmNo1, 
short acmNo2, 
short acmYear, 
short acpPayNo, 
short acpPayNo1, 
short acpPayYear, 
short acvNo, 
short acvNo1, 
short acvNo2, 
short acvSubNo, 
short acvSubNo1)
        {
            // Twelve key values, from acmNo through acvSubNo1, must all match, and no match
            // returns null.
            var q = from actPayVisa1Model in _model.actPayVisa1
                    where 
actPayVisa1Model.acmNo == acmNo 
&& actPayVisa1Model.acmNo1 == acmNo1 
&& actPayVisa1Model.acmNo2 == acmNo2 
&& actPayVisa1Model.acmYear == acmYear 
&& actPayVisa1Model.acpPayNo == acpPayNo 
&& actPayVisa1Model.acpPayNo1 == acpPayNo1 
&& actPayVisa1Model.acpPayYear == acpPayYear 
&& actPayVisa1Model.acvNo == acvNo 
&& actPayVisa1Model.acvNo1 == acvNo1 
&& actPayVisa1Model.acvNo2 == acvNo2 
&& actPayVisa1Model.acvSubNo == acvSubNo 
&& actPayVisa1Model.acvSubNo1 == acvSubNo1 
                    select actPayVisa1Model;

            return q.FirstOrDefault();
        }


        #endregion

        #region 新增

        /// <summary>
        /// 將 actPayVisa1Model 加入 actPayVisa1 集合中。
        /// </summary>
        public virtual void Add(actPayVisa1 model)
        { 
             _model.actPayVisa1.AddObject(model);			
        }
    
        #endregion

        #region 刪除

        /// <summary>
        /// 將actPayVisa1Model 從 actPayVisa1 集合中移除。
        /// </summary>
        public virtual void Del(actPayVisa1 model)
        {
            // The entity passed in should be one tracked by this context, such as a result of
            // getData or getList.
            _model.actPayVisa1.DeleteObject(model);
        }

        #endregion

        #region SQL

        private string getSQL()
        {
            string strSql = @"";
            return strSql;
        }

        #endregion

        #region 金額審核 Data Join

        /// <summary>
        /// pPageIndex counts pages from 0. In the second half of the query the join to ActPayVisa
        /// adds no selected column, yet it drops payments that have no ActPayVisa row and repeats
        /// each actPayVisa1 row once per matching ActPayVisa row. The DISTINCT there collapses
        /// those repeats, because that half selects only a constant and AP1 columns. The outer
        /// ORDER BY groups rows by DataType first, then by the payment and visa numbers.
        /// </summary>
        public virtual IEnumerable<actPayVisa1View> getDataJoinactPayVisa(Dictionary<string, string> SearchValue, int pPageIndex, int pPageSize)
        {
            // The year comes from the tsbYear entry of the search dictionary. A missing key throws
            // KeyNotFoundException, text that is not a number throws FormatException, a number
            // outside the short range throws OverflowException, and a null value becomes 0.
            short acmYear = Convert.ToInt16(SearchValue["tsbYear"]);

            // The year is passed as a parameter bound to @acmYear in the query text rather than
            // being written into the SQL string.
            SqlParameter[] pars = { new SqlParameter { ParameterName = "acmYear", Value = acmYear } };
            // The query stacks two row sets with UNION ALL, both limited to the requested year.
            // Both skip actMain rows whose acmKidNum is TCase or TOther; a null acmKidNum is kept,
            // since ISNULL turns it into an empty string. The first set, tagged 實支資料, takes
            // ActPayVisa rows of payments whose acpAutoPrePayFlag is 0 or null. It fills the
            // columns that exist only in actPayVisa1 with 0 or NULL so both sets have the same
            // columns. The second set, tagged 轉正資料, takes actPayVisa1 rows of payments flagged 1,
            // reached through actPay1.
            string strSql = @"select  
  --  distinct  //for Debug
* from (
-- 實支審計資料
select  distinct
-------
 '實支資料' as DataType
,AP.acmYear
,AP.acmNo
,AP.acpPayYear
,AP.acpPayNo
,AP.acvNo
,AP.acmNo1
,AP.acvNo1
,AP.acmNo2
,AP.acvNo2
,AP.acvSubNo
,0 as acpPayNo1 --
,0 as acvSubNo1--
,AP.acvPlanCode
,AP.acvOutlayYear
,AP.acvOutlayCode
,AP.acvBgtSourceCode
,AP.acvAccKind
,AP.acvBizCode
,AP.acvPrePayFlag
,AP.acvVisaMoney
,AP.acvMoney
,AP.acvMemo
,AP.acvFinalKind
,AP.acvFinalDate
,AP.acvAdjustMoney
,null  as  acvRePayNo
,AP.acvTranID
,AP.acvTranBNo
,AP.acvTranDTime
,AP.acvTranUser
,AP.acvExchNo
,Null as acvTranID1
,Null as acvExchNo1
,AP.inspect
,AP.acvPassAdjustMoney
,AP.acmNoPrv
,AP.acvPassMoney
,AP.acpPayNoPrv
,Null as acvMemo1
,AP.acvBgtDepCode
,AP.acvCostKind
,AP.acvPlanCateCode
,AP.acvWTranID
,AP.acvWTranBNo
,AP.acvWTranDTime
,AP.acvWTranUser
,AP.acvWExchNo
,null as acvWTranID1
,null as acvWExchNo1
,AP.acvBgtKindSet
,AP.acvDesc
,AP.acvPlanCodePN
,AP.acvOutlayCodePN
,AP.acvPrePayKind
,AP.acvMixPayGrpNo
,0 as acvPayYear1
,AP.acvAutoTRFlag
,AP.acmNo1Prv
,AP.acpPayYear1
,AP.acvExchMakeDate 
,Null as acvExchMakeDate1   
,AP.acvExchPassDate
,Null as acvExchPassDate1   
,AP.FK_DetailNo  
,AP.FK_VisaNo    
,AP.acvExchPassNo
,NULL as acvExchPassNo1  
,AP.acvBgtKindMoney
-------
  from  actMain  as A 
  join  actPay  as  P 
        on A.acmYear=P.acmYear and A.acmno=P.acmNo 
  join   ActPayVisa as AP 
        on  P.acmYear =AP.acmYear  AND  P.acmNo =AP.acmNo AND  P.acpPayYear = AP.acpPayYear AND P.acpPayNo=AP.acpPayNo    
where 1=1
AND   ISNULL(A.acmKidNum,'') <> 'TCase'
AND   ISNULL(A.acmKidNum,'') <> 'TOther'
AND   ISNULL(P.acpAutoPrePayFlag,0) ='0'
AND   A.acmYear=@acmYear

union ALL

select     distinct
-- 轉正審計資料
----
 '轉正資料' as DataType
 ,AP1.acmYear
,AP1.acmNo
,AP1.acpPayYear
,AP1.acpPayNo
,AP1.acvNo
,AP1.acmNo1
,AP1.acvNo1
,AP1.acmNo2
,AP1.acvNo2
,AP1.acvSubNo
,AP1.acpPayNo1
,AP1.acvSubNo1
,AP1.acvPlanCode
,AP1.acvOutlayYear
,AP1.acvOutlayCode
,AP1.acvBgtSourceCode
,AP1.acvAccKind
,AP1.acvBizCode
,AP1.acvPrePayFlag
,AP1.acvVisaMoney
,AP1.acvMoney
,AP1.acvMemo
,AP1.acvFinalKind
,AP1.acvFinalDate
,AP1.acvAdjustMoney
,AP1.acvRePayNo
,AP1.acvTranID
,AP1.acvTranBNo
,AP1.acvTranDTime
,AP1.acvTranUser
,AP1.acvExchNo
,AP1.acvTranID1
,AP1.acvExchNo1
,AP1.inspect
,AP1.acvPassAdjustMoney
,AP1.acmNoPrv
,AP1.acvPassMoney
,AP1.acpPayNoPrv
,AP1.acvMemo1
,AP1.acvBgtDepCode
,AP1.acvCostKind
,AP1.acvPlanCateCode
,AP1.acvWTranID
,AP1.acvWTranBNo
,AP1.acvWTranDTime
,AP1.acvWTranUser
,AP1.acvWExchNo
,AP1.acvWTranID1
,AP1.acvWExchNo1
,AP1.acvBgtKindSet
,AP1.acvDesc
,AP1.acvPlanCodePN
,AP1.acvOutlayCodePN
,AP1.acvPrePayKind
,AP1.acvMixPayGrpNo
,AP1.acvPayYear1
,AP1.acvAutoTRFlag
,AP1.acmNo1Prv
,AP1.acpPayYear1
,AP1.acvExchMakeDate
,AP1.acvExchMakeDate1
,AP1.acvExchPassDate
,AP1.acvExchPassDate1
,AP1.FK_DetailNo
,AP1.FK_VisaNo
,AP1.acvExchPassNo
,AP1.acvExchPassNo1
,AP1.acvBgtKindMoney
----
  from  actMain  as A 
  join  actPay  as  P 
        on A.acmYear=P.acmYear and A.acmno=P.acmNo 
  join   ActPayVisa as AP 
        on  P.acmYear =AP.acmYear  AND  P.acmNo =AP.acmNo AND  P.acpPayYear = AP.acpPayYear AND P.acpPayNo=AP.acpPayNo    
  join  actPay1 as P1  
        on P.acmYear =P1.acmYear and P.acmNo=P1.acmNo AND    P.acpPayYear = P1.acpPayYear AND P.acpPayNo=P1.acpPayNo 
  Join  actPayVisa1  as AP1
        on P1.acmYear =AP1.acmYear 
		AND    P1.acmNo=AP1.acmNo 
		AND    P1.acpPayYear = AP1.acpPayYear 
		AND    P1.acpPayNo=AP1.acpPayNo   
		AND    P1.acpPayNo1 =AP1.acpPayNo1

where 1=1
AND   ISNULL(A.acmKidNum,'') <> 'TCase'
AND   ISNULL(A.acmKidNum,'') <> 'TOther'
AND   ISNULL(P.acpAutoPrePayFlag,0) ='1'
AND   A.acmYear=@acmYear

) as D
order by DataType, acmNo, acpPayYear, acpPayNo, acpPayNo1, acvNo, acmNo1, acvNo1, acmNo2, acvNo2, acvSubNo, acvSubNo1

";
            //處理【DataReader 是在容器內不屬於 Container 可使用的狀態。】
            var result = this.ExecQuery<actPayVisa1View>(strSql, pars).ToList();
            // The rows come in key order, so every call pages the same way. Paging happens in
            // memory after the whole year is loaded. For example, index 2 and
            // size 20 skip 40 rows and return rows 41 to 60. A size of 0 returns an empty result,
            // while a negative index or size returns null instead of a list.
            if ((-1 < pPageIndex) && (-1 < pPageSize))
                return result.Skip(pPageIndex * pPageSize).Take(pPageSize);
            else
                return null;

        }

        /// <summary>
        /// 金額審核
        /// </summary>
        public class actPayVisa1View
        {
            /// <summary>
            /// The query also returns DataType, acmYear, acpPayYear, acpPayNo, acvNo, acmNo1,
            /// acvNo1, acmNo2, acvNo2, acvSubNo, acpPayNo1, acvSubNo1 and several other columns.
            /// This class has no property to hold those values.
            /// </summary>
            public int acmNo { get; set; }
            public string acvPlanCode { get; set; }
            public string acvOutlayCode { get; set; }
            public string acvBgtSourceCode { get; set; }
            public string acvAccKind { get; set; }
            public string acvBizCode { get; set; }
            public string acvPrePayFlag { get; set; }
            /// <summary>
            /// Money columns are nullable decimals, so a NULL amount can be told apart from 0.
            /// </summary>
            public Nullable<decimal> acvVisaMoney { get; set; }
            public Nullable<decimal> acvMoney { get; set; }
            public string acvMemo { get; set; }
            public string acvFinalKind { get; set; }
            public Nullable<System.DateTime> acvFinalDate { get; set; }
            public Nullable<decimal> acvAdjustMoney { get; set; }
            /// <summary>
            /// For 實支資料 rows the query selects NULL here. It does the same for acvTranID1,
            /// acvExchNo1, acvMemo1, acvWTranID1, acvWExchNo1 and the exchange date and pass-number
            /// columns ending in 1, so only 轉正資料 rows fill them.
            /// </summary>
            public string acvRePayNo { get; set; }
            public string acvTranID { get; set; }
            public string acvTranBNo { get; set; }
            public Nullable<System.DateTime> acvTranDTime { get; set; }
            public string acvTranUser { get; set; }
            public string acvExchNo { get; set; }
            public string acvTranID1 { get; set; }
            public string acvExchNo1 { get; set; }
            public string inspect { get; set; }
            public Nullable<decimal> acvPassAdjustMoney { get; set; }
            public Nullable<int> acmNoPrv { get; set; }
            public Nullable<decimal> acvPassMoney { get; set; }
            public string acvMemo1 { get; set; }
            public string acvBgtDepCode { get; set; }
            public string acvCostKind { get; set; }
            public string acvPlanCateCode { get; set; }
            public string acvWTranID { get; set; }
            public string acvWTranBNo { get; set; }
            public Nullable<System.DateTime> acvWTranDTime { get; set; }
            public string acvWTranUser { get; set; }
            public string acvWExchNo { get; set; }
            public string acvWTranID1 { get; set; }
            public string acvWExchNo1 { get; set; }
            public string acvBgtKindSet { get; set; }
            public string acvDesc { get; set; }
            public string acvPlanCodePN { get; set; }
            public string acvOutlayCodePN { get; set; }
            public string acvPrePayKind { get; set; }
            public string acvAutoTRFlag { get; set; }
            public Nullable<System.DateTime> acvExchMakeDate { get; set; }
            public Nullable<System.DateTime> acvExchMakeDate1 { get; set; }
            public Nullable<System.DateTime> acvExchPassDate { get; set; }
            public Nullable<System.DateTime> acvExchPassDate1 { get; set; }
            public string acvExchPassNo { get; set; }
            public string acvExchPassNo1 { get; set; }
            public Nullable<int> FK_DetailNo { get; set; }
            public Nullable<int> FK_VisaNo { get; set; }
            public Nullable<decimal> acvBgtKindMoney { get; set; }
            /// <summary>
            /// The query selects no column named acvWExchMakeDate, acvWExchPassDate or their forms
            /// ending in 1, so these four properties get nothing from getDataJoinactPayVisa.
            /// </summary>
            public Nullable<System.DateTime> acvWExchMakeDate { get; set; }
            public Nullable<System.DateTime> acvWExchPassDate { get; set; }
            public Nullable<System.DateTime> acvWExchMakeDate1 { get; set; }
            public Nullable<System.DateTime> acvWExchPassDate1 { get; set; }
        }
        #endregion
    }
}
