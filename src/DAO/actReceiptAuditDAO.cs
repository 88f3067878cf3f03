/*
 * Reads the data for auditing payment claims: a paged list of plans and payments to audit, one
 * plan's form header, its detail lines with paid and remaining sums, and unsaved actPay,
 * actPayVisa and actPayVisa1 records that start a new audit entry. Each public method binds
 * parameters and runs a raw SQL text from one of three private builders through BaseDAO.ExecQuery,
 * then shapes the rows in memory with LINQ. The header SQL feeds both
 * get_Modify_actReceiptAudit_FVData and get_actPayDefaultData, and the detail SQL feeds the detail
 * grid and both detail default builders, so a change to either text reaches every one of those
 * callers. Stored audit amounts are read back negated through FirstSign = -1, and getMaxactPayNo
 * computes the next payment number of a plan.
 */
using DBModel;
using MyLibrary;
using shareFunction01;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ShareTable.DAO
{
    /// <summary>
    /// Derives from BaseDAO for ExecQuery and declares no fields, so each method works only from
    /// its arguments and the database.
    /// </summary>
    public class actReceiptAuditDAO : BaseDAO
    {
        #region GV get_Default_actReceiptAudit_GVData
        /// <summary>
        /// Row shape of the list SQL from getSQL_DGVData; the property names equal its SELECT
        /// aliases. The SQL also returns acpPayNo and acvSubNo as constant 0, and this class has no
        /// property for them.
        /// </summary>
        [Serializable]
        public class Default_actReceiptAudit_GVData
        {
            // 動支計畫 (參數)
 
 
            public string acmWordNum { get; set; }

            /// <summary>
            /// Copied from M.acmTopWordNum of the plan row; the list SQL returns it but does not
            /// filter on it.
            /// </summary>
            public string acmTopWordNum { get; set; }

            // 用途說明 (參數)
            public string acmMemo { get; set; }

            //作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public Int32 acmNo { get; set; }

            // 報支年度
            public Int16 acpPayYear { get; set; }

            // 報支單號
            public Int32 acmNoPrv { get; set; }

            // 報支次數
            public Int16 acpPayNoPrv { get; set; }

        }

        /// <summary>
        /// Grid item that get_Default_actReceiptAudit_GVData returns, with the same fields as the
        /// query row; the number fields are copied through DBConver.ToShort and the text fields as
        /// they are.
        /// </summary>
        [Serializable]
        public class DefaultGVShowView
        {
            // 動支計畫(參數)
            public string acmWordNum { get; set; }

            /// <summary>
            /// Plan's acmTopWordNum, carried through from the query row unchanged.
            /// </summary>
            public string acmTopWordNum { get; set; }

            // 用途說明 (參數)
            public string acmMemo { get; set; }


            //作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public Int32 acmNo { get; set; }

            // 報支年度
            public Int16 acpPayYear { get; set; }

            // 報支單號
            public Int32 acmNoPrv { get; set; }

            // 報支次數
            public Int16 acpPayNoPrv { get; set; }


        }

        /// <summary>
        /// Holds the five key values that identify one entry of the list grid: plan year and
        /// number, source plan number, pay year and source payment number.
        /// </summary>
        [Serializable]
        public class actReceiptAudit
        {
            //作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public Int32 acmNo { get; set; }

            // 報支單號
            public Int32 acmNoPrv { get; set; }

            // 報支次數
            public Int16 acpPayNoPrv { get; set; }

            // 報支年度
            public Int16 acpPayYear { get; set; }
        }

        private string getSQL_DGVData(string tmpacmKidNumOption)
        {
            // Subquery Z unions four sets for @acmYear: actual payments (actPay with non-prepaid
            // actPayVisa, passed) and converted payments (actPay1 with actPayVisa1, passed), each
            // split two ways. Not-yet-audited payments are grouped so a plan and pay year gives a
            // row with acpPayNoPrv 0, kept only when the money sum is nonzero and the largest
            // acpIsAudit in the group is '0' or missing. Audited payments (acpIsAudit '1', nonzero
            // line money) give a row per acpPayNoPrv. In the converted branches acpPayYear1 fills
            // the acpPayYear column, since UNION ALL takes column names from its first branch.
            string sqlstr = @"
-- --新版 in 106/03/01
-- DECLARE @acmWordNum varchar(50) = ''
-- DECLARE @acmYear int = 106
-- DECLARE @acmMemo nvarchar(50) = ''

SELECT DISTINCT
		CONVERT(smallint, IsNull(V1.acmYear, V.acmYear) ) AS acmYear
		,CONVERT(int, IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo) ) AS acmNo
		,CONVERT(int, IsNull(IsNull(IsNull(V2.acmNoPrv, V1.acmNoPrv), V.acmNoPrv), V.acmNo) )AS acmNoPrv 
		,CONVERT(smallint, ISNULL(Z.acpPayYear,0) ) AS acpPayYear
		,CONVERT(smallint, 0)  AS acpPayNo
		,CONVERT(smallint, 0)  AS acvSubNo 
		,CONVERT(smallint, ISNULL(Z.acpPayNoPrv,0) ) AS  acpPayNoPrv
		,M.acmWordNum AS  acmWordNum
		,M.acmTopWordNum AS acmTopWordNum
		,ISNULL(ISNULL(M2.acmMemo,M1.acmMemo),M.acmMemo) AS acmMemo
FROM 
(
	--------------------------------實支(沒審計過) Start --------------------------------
	SELECT 
		P.acmYear, P.acmNo, P.acpPayYear
		,0 AS acpPayNoPrv
		,ISNULL(MAX(P.acpIsAudit), '0') AS acpIsAudit
		,SUM(PV.acvMoney) AS acvMoney
	FROM actPay P
		LEFT JOIN actPayVisa PV
			ON P.acmYear = PV.acmYear AND P.acmNo = ISNULL(PV.acmNoPrv, PV.acmNo)
			AND P.acpPayYear = PV.acpPayYear AND P.acpPayNo = PV.acpPayNo
	WHERE 1 = 1
		AND P.acmYear = @acmYear
		AND ISNULL(PV.acvPrePayFlag,'0') = '0'
		AND P.acpPassFlag = '1'
	GROUP BY P.acmYear ,P.acmNo, P.acpPayYear -- ,acpPayNo 沒審計過只要顯示一筆即可。
	HAVING SUM(PV.acvMoney) <> 0 AND ISNULL(MAX(P.acpIsAudit), '0') = '0'
	--------------------------------實支(沒審計過)  End  --------------------------------
	UNION ALL
	--------------------------------實支(有審計過) Start --------------------------------
	SELECT 
		P.acmYear, P.acmNo, P.acpPayYear
		,P.acpPayNoPrv 
		,P.acpIsAudit
		,SUM(PV.acvMoney)
	FROM actPay P
		LEFT JOIN actPayVisa PV
			ON P.acmYear = PV.acmYear AND P.acmNo = ISNULL(PV.acmNoPrv, PV.acmNo)
			AND P.acpPayYear = PV.acpPayYear AND P.acpPayNo = PV.acpPayNo
	WHERE 1 = 1
		AND P.acmYear = @acmYear
		AND ISNULL(PV.acvPrePayFlag,'0') = '0'
		AND P.acpPassFlag = '1'
		AND P.acpIsAudit = '1'
		AND PV.acvMoney <> 0
	GROUP BY P.acmYear ,P.acmNo, P.acpPayYear, P.acpPayNo, P.acpPayNoPrv, P.acpIsAudit
	--------------------------------實支(有審計過)  End  --------------------------------
	UNION ALL
	--------------------------------轉正(沒審計過) Start --------------------------------
	SELECT 
		P.acmYear, P.acmNo, P.acpPayYear1
		,0 AS acpPayNoPrv 
		,ISNULL(MAX(P.acpIsAudit), '0') AS acpIsAudit
		,SUM(PV.acvMoney) AS acvMoney
	FROM actPay1 P
		LEFT JOIN actPayVisa1 PV
			ON P.acmYear = PV.acmYear AND P.acmNo = ISNULL(PV.acmNoPrv, PV.acmNo)
			AND P.acpPayYear = PV.acpPayYear AND P.acpPayNo = PV.acpPayNo
			AND P.acpPayNo1 = PV.acpPayNo1
	WHERE 1 = 1
		AND P.acmYear = @acmYear
		AND P.acpPassFlag = '1'
	GROUP BY P.acmYear ,P.acmNo, P.acpPayYear1, P.acpPayNo
	HAVING SUM(PV.acvMoney) <> 0 AND ISNULL(MAX(P.acpIsAudit), '0') = '0'
	--------------------------------轉正(沒審計過)  End  --------------------------------
	UNION ALL
	--------------------------------轉正(有審計過) Start --------------------------------
	SELECT 
		P.acmYear, P.acmNo, P.acpPayYear1
		,P.acpPayNoPrv 
		,P.acpIsAudit
		,SUM(PV.acvMoney)
	FROM actPay1 P
		LEFT JOIN actPayVisa1 PV
			ON P.acmYear = PV.acmYear AND P.acmNo = ISNULL(PV.acmNoPrv, PV.acmNo)
			AND P.acpPayYear = PV.acpPayYear AND P.acpPayNo = PV.acpPayNo
			AND P.acpPayNo1 = PV.acpPayNo1
	WHERE 1 = 1
		AND P.acmYear = @acmYear
		AND P.acpPassFlag = '1'
		AND P.acpIsAudit = '1'
		AND PV.acvMoney <> 0
	--因為合併報支所以不可以對 acyPayNo 以及 acyPayNo1 做 GROUP BY
	GROUP BY P.acmYear ,P.acmNo, P.acpPayYear1, P.acpPayNoPrv, P.acpIsAudit
	--------------------------------轉正(有審計過)  End  --------------------------------
) Z
	--取再簽資料
	INNER JOIN actMain M 
		ON M.acmYear = Z.acmYear AND M.acmNo = Z.acmNo
	INNER JOIN actVisa V 
		On M.acmYear = @acmYear
		And M.acmYear = V.acmYear And M.acmNo = V.acmNo
		And ( IsNull(M.acmPassFlag, '0')='1' Or IsNull(M.acmReadyFlag,'0')='1' )
	LEFT JOIN (actMain1 M1 Join actVisa1 V1 On M1.acmYear = V1.acmYear 
											And M1.acmNo = IsNull(V1.acmNoPrv, V1.acmNo)
											And M1.acmNo1 = V1.acmNo1
	) On V1.acmYear = V.acmYear 
		And V1.acmNo = V.acmNo And V1.acvNo = V.acvNo 
	Left Join (actMain2 M2 Join actVisa2 V2 On M2.acmYear = V2.acmYear 
											And M2.acmNo = IsNull(V2.acmNoPrv, V2.acmNo) 
											And M2.acmNo1 = V2.acmNo1 
											And M2.acmNo2 = V2.acmNo2 
	)On V2.acmYear = IsNull(V1.acmYear, V.acmYear)
		And V2.acmNo=IsNull(V1.acmNo, V.acmNo) And V2.acvNo=IsNull(V1.acvNo, V.acvNo)
		And V2.acmNo1=IsNull(V1.acmNo1, 0) And V2.acvNo1=IsNull(V1.acvNo1, 0)
Where M.acmYear = @acmYear
	AND M.acmWordNum LIKE '%'+@acmWordNum+'%' --(參數)動支計畫
	AND ISNULL(ISNULL(M2.acmMemo,M1.acmMemo),M.acmMemo) LIKE '%'+@acmMemo+'%' --(參數)用途說明
    --AND ISNULL(M.acmKidNum,'') {@tmpacmKidNumOption} LIKE 'T%' --(參數)案件類別
   
    AND (      (@acmKidNumOption = 'B' AND ISNULL(M.acmKidNum,'') LIKE 'T%')        ---參數
            OR (@acmKidNumOption = 'A' AND ISNULL(M.acmKidNum,'') NOT LIKE 'T%')    ---參數
        )


ORDER BY acmWordNum DESC
";

            // Z joins the plan (actMain), its visa lines and the optional re-sign
            // (actMain1/actVisa1) and merge (actMain2/actVisa2) layers, whose values win through
            // ISNULL. The option filter keeps plans whose acmKidNum starts with T for 'B' and the
            // rest for 'A'; any other option value matches neither branch, so the list comes back
            // empty. DISTINCT collapses the copies made because every visa line of a plan joins to
            // the same Z row.
            return sqlstr;
        }

        /// <summary>
        /// Builds the list for the search values and an option, pages it in memory and reports the
        /// unpaged row count through totalCount. All rows are fetched before paging, so the SQL's
        /// ORDER BY acmWordNum DESC fixes which rows land on each page.
        /// </summary>
        public virtual IEnumerable<DefaultGVShowView> get_Default_actReceiptAudit_GVData(Dictionary<string, string> SearchValue, string acmKidNumOption, int pPageIndex, int pPageSize, out int totalCount)
        {
            // SearchValue must hold the keys tsbYear, acmWordNum and acmMemo; the dictionary
            // indexer throws KeyNotFoundException for a missing key. Convert.ToInt16 turns a null
            // year into 0 and throws FormatException for non-numeric text or OverflowException
            // outside the Int16 range.
            var tmpacmYear = Convert.ToInt16(SearchValue["tsbYear"]);
            // ToString on a null entry throws NullReferenceException, so both search terms must be
            // non-null. The SQL wraps each term in % on both sides, so it matches anywhere inside
            // the field.
            var acmWordNum = SearchValue["acmWordNum"].ToString();
            var acmMemo = SearchValue["acmMemo"].ToString();

     
            // Names are given without the @ used in the SQL text; SqlClient binds them to
            // @acmYear, @acmWordNum, @acmMemo and @acmKidNumOption all the same.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                new SqlParameter() { ParameterName = "acmWordNum", Value = acmWordNum },
                new SqlParameter() { ParameterName = "acmMemo", Value = acmMemo },
                new SqlParameter() { ParameterName = "acmKidNumOption", Value = acmKidNumOption }
            };

     

            string SQLStr = getSQL_DGVData(acmKidNumOption);
            // ToList runs the query once; both the count and the paged projection below read this
            // list, so the database is not queried again.
            var all_data = ExecQuery<Default_actReceiptAudit_GVData>(SQLStr, parms).ToList();
            // The projection is lazy: the view objects are only built when the caller enumerates
            // the returned page. Number fields pass through DBConver.ToShort and text fields are
            // copied as they are.
            var result = all_data.Select((x) => new DefaultGVShowView()
            {

                                            //作業年度
                acmYear = DBConver.ToShort(x.acmYear),

                // 動支單號
                acmNo = x.acmNo,

                // 報支單號
                acmNoPrv = DBConver.ToShort(x.acmNoPrv),

                // 報支年度
                acpPayYear = DBConver.ToShort(x.acpPayYear),

                // 報支次數
                acpPayNoPrv = DBConver.ToShort(x.acpPayNoPrv),


                acmMemo = x.acmMemo,
                acmWordNum = x.acmWordNum,
                acmTopWordNum = x.acmTopWordNum
            });

            // Count before paging, so a pager can work out the page total; with 45 rows and size
            // 10 this is 45, which means 5 pages.
            totalCount = all_data.Count();

            // Pages are zero-based: index 2 with size 10 skips 20 rows and returns rows 21 to 30.
            // A page past the end or a size of 0 gives an empty sequence, not null.
            if ((-1 < pPageIndex) && (-1 < pPageSize))
                return result.Skip(pPageIndex * pPageSize).Take(pPageSize);

            // A negative index or size returns null, while totalCount already holds the full
            // count; callers must test for null before enumerating.
            return null;
        }
        #endregion

        #region FV get_Modify_actReceiptAudit_FVData
        /// <summary>
        /// Row shape of getSQL_MFVData: one row per plan year, root word number and acmNo1, with
        /// most columns reduced by MAX and acmMoney by SUM. AcmNo is that MAX(acmNo), which the
        /// callers compare with the requested plan number.
        /// </summary>
        [Serializable]
        public class Modify_actReceiptAudit_FVData
        {
            //作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public Int32 AcmNo { get; set; }

            // 再簽次數
            public Int16 AcmNo1 { get; set; }

            // 動支計畫
            public string acmWordNum { get; set; }

            // 類別(參數)[105是計畫，其餘則為T+流水號 ex.T95111087 ]
            public string acmKidNum { get; set; }

            // 動支日期-月
            public Int16 acmMonth { get; set; }

            // 動支日期-日
            public Int16 acmDay { get; set; }

            // 動支預算單位
            public string acmBgtUnitNo { get; set; }

            // 動支人員開單日期
            public DateTime? acmMarkDate { get; set; }

            // 登入單位
            public string acmMarkUnitNo { get; set; }

            // 動支人員代號[員工代號]
            public string acmMarkUserNo { get; set; }

            // 動支需用單位
            public string acmWorkUnitNo { get; set; }

            // 普遍調整比例
            public string acmProdLevelKind { get; set; }

            // 對內
            public string acmProdVisaKind { get; set; }

            // 保留項
            public string acmProdKind { get; set; }

            // 需用單位名稱
            public string DepName { get; set; }

            // 預算單位名稱
            public string BgtDepName { get; set; }

            // 是否審核
            public string acmPassFlag { get; set; }

            // 審核人姓名
            public string acmPassUser { get; set; }

            // 審核日期
            public DateTime? acmPassDate { get; set; }

            // 動支計書修次
            public Int16 acmWordNumSubNo { get; set; }

            // 來源動支計畫或主動支計畫
            public string acmTopWordNum { get; set; }

            // 動支需用人代號
            public string acmWorkUserNo { get; set; }

            // 動支總金額
            public decimal? acmMoney { get; set; }

            // 動支用途說明
            public string acmMemo { get; set; }

            // 動支備註
            public string acmSubMemo { get; set; }

            // 動支異動人代號
            public string acmModifyUser { get; set; }

            // 類別(參數)[一般案，委辦補助案，機關捐贈，地方配合款，其他...]
            public string acmBgtKind { get; set; }

            // 受補助人代號
            public string acmEmpNo { get; set; }

            // 受補助人姓名
            public string acmPayName { get; set; }

            // 本次動支是否為分配數外動支
            public string acmEtcPayment { get; set; }

            // 是否要自動產生PrePay資料
            public string acmAutoPrePayFlag { get; set; }

            // 是否為類別式分配
            public string acmCateGrpFlag { get; set; }

            // 是否為科內代編
            public string acmSelfProdFlag { get; set; }
        }

        /// <summary>
        /// Header of one plan's audit form. get_Modify_actReceiptAudit_FVData fills the plan fields
        /// from the header row and, when a source payment is given, overwrites the memo fields and
        /// adds the payment keys, payer, mark date and user, and the negated money total
        /// AcpMoneyALL. acmNo is a short here, while plan numbers elsewhere in this class are
        /// Int32.
        /// </summary>
        [Serializable]
        public class ModifyFVShowView
        {
            // 作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public short acmNo { get; set; }

            // 報支年度
            public Int16 acpPayYear { get; set; }

            // 報支單號
            public Int16 acpPayNo { get; set; }

            // 明細編號
            public Int16 acvNo { get; set; }

            // 再簽次數
            public Int16 acmNo1 { get; set; }

            // 增加明細表次數
            public Int16 acvNo1 { get; set; }

            // 合併動支次數
            public Int16 acmNo2 { get; set; }

            // 合併動支明細表次數
            public Int16 acvNo2 { get; set; }

            // 分攤單號
            public Int16 acvSubNo { get; set; }


            // 轉正報支單號
            public Int16 acpPayNo1 { get; set; }

            // 轉正分攤單號
            public Int16 acvSubNo1 { get; set; }

            // 動支計畫
            public string acmWordNum { get; set; }

            // 來源或主動支計畫
            public string acmTopWordNum { get; set; }

            // 請撥款人
            public string PayName { get; set; }

            // 動支明細金額
            public decimal? acvMoney { get; set; }

            // 動支用途說明
            public string acmMemo { get; set; }

            // 動支備註
            public string acmSubMemo { get; set; }

            // 動支異動日期
            public DateTime? AcmMarkDate { get; set; }

            // 動支異動日期
            public DateTime? AcpMarkDate { get; set; }

            // 動支總數
            public decimal? AcmMoney { get; set; }

            // 報支總數
            public decimal? AcpMoneyALL { get; set; }

            // 鎖定動支異動人代號
            public string AcpMarkUserNo { get; set; }
        }

        private string getSQL_MFVData()
        {
            // Inner DS gives one row per visa line of each passed or ready plan in the year with
            // month at most 12, taking re-sign (M1) values over main (M) values. X sums acmMoney
            // per root word number: acmTopWordNum, else acmSourWordNum, else acmWordNum, with
            // NULLIF turning empty strings into NULL. Joining X on X.acmWordNum = M.acmWordNum
            // keeps only plans whose own word number is such a root. acmNo1 prefers the
            // actMain1Group top, source, then own re-sign number, else M1.acmNo1, else 0.
            string sqlstr = @" 
                 --declare  @acmYear int =105
                 Select Distinct    
                 acmYear  
               , Max(acmNo) AS AcmNo  
               , Max(acmKidNum			) AS acmKidNum                 
               , Max(acmMonth			) AS acmMonth                   
               , Max(acmDay				) AS acmDay                     
               , Max(acmBgtUnitNo		) AS acmBgtUnitNo               
               , Max(acmMarkDate			) AS acmMarkDate            
               , Max(acmMarkUnitNo		) AS acmMarkUnitNo              
               , Max(acmMarkUserNo		) AS acmMarkUserNo              
               , Max(acmWorkUnitNo		) AS acmWorkUnitNo              
               , Max(acmProdLevelKind	) AS acmProdLevelKind           
               , Max(acmProdVisaKind		) AS acmProdVisaKind        
               , Max(acmProdKind			) AS acmProdKind            
               , Max(DepName				) AS DepName                
               , Max(BgtDepName			) AS BgtDepName                 
               , Max(acmPassFlag			) AS acmPassFlag            
               , Max(acmPassUser			) AS acmPassUser            
               , Max(acmPassDate			) AS acmPassDate            
               , acmWordNum	                                        
               , Max(acmWordNumSubNo		) AS acmWordNumSubNo        
               , Max(acmTopWordNum		) AS acmTopWordNum              
               , Max(acmWorkUserNo		) AS acmWorkUserNo              
               , SUM(acmMoney			) AS acmMoney                   
               , Max(acmMemo				) AS acmMemo                
               , Max(acmSubMemo			) AS acmSubMemo			        
               , Max(acmModifyUser		) AS acmModifyUser              
               , acmNo1                                                 
               , Max(M2Counter			) AS M2Counter                  
               , Max(PCounter			) AS PCounter                   
               , Max(TimesCounter		) AS TimesCounter               
               , Max(acmBgtKind			) AS acmBgtKind                 
               , Max(acmSubidyCode		) AS acmSubidyCode              
               , Max(acmEmpNo			) AS acmEmpNo                   
               , Max(acmPayName			) AS acmPayName                 
               , Max(acmEtcPayment		) AS acmEtcPayment              
               , Max(acmAutoPrePayFlag	) AS acmAutoPrePayFlag          
               , Max(acmCateGrpFlag		) AS acmCateGrpFlag             
               , Max(acmSelfProdFlag		) AS acmSelfProdFlag        
           From ( 



 SELECT Distinct Top 100 percent   IsNull(M1.acmYear, M.acmYear) as acmYear , IsNull(M1.acmNo, M.acmNo) as acmNo
               , IsNull(M1.acmKidNum, M.acmKidNum) As acmKidNum 
               , IsNull(M1.acmMonth, M.acmMonth) as acmMonth, IsNull(M1.acmDay, M.acmDay) as acmDay  
               , IsNull(IsNull(M1.acmBgtUnitNo, M1.acmWorkUnitNo), IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo)) as acmBgtUnitNo  
               , IsNull(M1.acmMarkDate, M.acmMarkDate) as acmMarkDate, IsNull(M1.acmMarkUnitNo, M.acmMarkUnitNo) As acmMarkUnitNo 
               , IsNull(M1.acmMarkUserNo, M.acmMarkUserNo) As acmMarkUserNo, IsNull(M1.acmWorkUnitNo, M.acmWorkUnitNo) As acmWorkUnitNo 
               , (Case When M1.acmNo1 is Null Then M.acmProdLevelKind Else M1.acmProdLevelKind End) as acmProdLevelKind
               , (Case When M1.acmNo1 is Null Then M.acmProdVisaKind Else M1.acmProdVisaKind End) As acmProdVisaKind 
               , (Case When M1.acmNo1 is Null Then M.acmProdKind Else M1.acmProdKind End) As acmProdKind 
               , WD.dptName as DepName, BD.dptName as BgtDepName  
               ,  IsNull(M1.acmPassFlag, M.acmPassFlag) As acmPassFlag 
               ,  IsNull(M1.acmPassUser, M.acmPassUser) As acmPassUser 
               ,  IsNull(M1.acmPassDate, M.acmPassDate) As acmPassDate 
              , X.acmWordNum, M.acmWordNumSubNo, M.acmTopWordNum 
              , IsNull(M1.acmWorkUserNo, M.acmWorkUserNo) As acmWorkUserNo, IsNull(M1.acmMoney,  X.acmMoney) as acmMoney 
              , IsNull(M1.acmMemo, M.acmMemo) As acmMemo, IsNull(M1.acmSubMemo, M.acmSubMemo) As acmSubMemo  
              , IsNull((Select Top 1 acpModifyUser From actPay PD Where PD.acmYear= IsNull(M1.acmYear, M.acmYear) And PD.acmNo=IsNull(M1.acmNo, M.acmNo) And IsNull(PD.acmNo1, 0)= IsNull(M1.acmNo1,0) Order By acpModifyDTime Desc ) 
              , (Case When M1.acmNo1 is Null Then M.acmModifyUser Else M1.acmModifyUser End) ) as acmModifyUser 
              , IsNull(IsNull(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1), IsNull(M1.acmNo1, 0)) As acmNo1 
              , (Select Count(*) From actMain2 M2D Where M2D.acmYear=M.acmYear and M2D.acmNo=M.acmNo And M2D.acmNo1=M1.acmNo1 And IsNull(M2D.acmAutoBidFlag,'0')='0'  ) as M2Counter 
              , (Select Count(*) From actPay PD Where PD.acmYear=M.acmYear and PD.acmNo=M.acmNo  And IsNull(PD.acmNo1,0)=IsNull(IsNull(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1), IsNull(M1.acmNo1, 0))  And IsNull(PD.acpAutoPrePayFlag,'0')='0'  ) as PCounter 
              , (Select Count(*) From actPay PD Where PD.acmYear=M.acmYear and PD.acmNo=M.acmNo  ) as TimesCounter 
              , IsNull( M.acmBgtKind ,'0') As acmBgtKind               , IsNull(M1.acmSubsidyCode, M.acmSubsidyCode) As acmSubidyCode 
              , IsNull(M1.acmEmpNo, M.acmEmpNo) As acmEmpNo, IsNull(M1.acmPayName, M.acmPayName) As acmPayName 
              , IsNull(M1.acmEtcPayment, M.acmEtcPayment) As acmEtcPayment 
              , IsNull(M1.acmAutoPrePayFlag, M.acmAutoPrePayFlag) As acmAutoPrePayFlag 
              , IsNull(M1.acmCateGrpFlag, M.acmCateGrpFlag) As acmCateGrpFlag 
              , IsNull(M1.acmSelfProdFlag, M.acmSelfProdFlag) As acmSelfProdFlag 
  FROM 
  (
    actMain M Join actVisa V ON M.acmYear = V.acmYear AND IsNull(V.acmNoPrv, V.acmNo) = M.acmNo
  )  
 Join (  
                 SELECT  
                                      IsNull(IsNull     (NULLIF (acmTopWordNum, ''), NULLIF (acmSourWordNum, '')) , acmWordNum) AS acmWordNum  
                                   , Z.acmYear, Sum(Z.acmMoney) as acmMoney    
                         FROM actMain Z    
                         Where  Z.acmYear = @acmYear
 And ( IsNull(acmPassFlag,'0') ='1' Or  IsNull(acmReadyFlag,'0') ='1'
  ) 
                          GROUP BY   IsNull(IsNull(NULLIF (acmTopWordNum, ''), NULLIF (acmSourWordNum, '')), acmWordNum), Z.acmYear 
          ) X On    
                      X.acmWordNum = M.acmWordNum  
            AND X.acmyear = M.acmYear       Left Join  
         	(actMain1 M1 Join actVisa1 V1 On M1.acmYear=V1.acmYear And M1.acmNo=IsNull(V1.acmNoPrv,V1.acmNo ) And M1.acmNo1=V1.acmNo1 ) 
              On V1.acmYear=V.acmYear And IsNull(V1.acmNoPrv, V1.acmNo)=IsNull(V.acmNoPrv, V.acmNo) And V1.acvNo=V.acvNo Left Join actMain1Group MG On MG.acmYear=IsNull(M1.acmYear, M.acmYear) And MG.acmNo=IsNull(M1.acmNo, M.acmNo) And MG.acmNo1=M1.acmNo1 LEFT OUTER JOIN codDepartName WD ON 
 IsNull(M1.acmWorkUnitNo, M.acmWorkUnitNo) = WD.dptCode 
 LEFT OUTER JOIN codDepartName BD ON 
 IsNull(IsNull(M1.acmBgtUnitNo, M1.acmWorkUnitNo), IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo))  = BD.dptCode 
   WHERE 1 = 1   And IsNull(M1.acmYear, M.acmYear)=@acmYear
 And ( 1=1 
 And ( 
 IsNull(NullIF(M1.acmPassFlag, ''), M.acmPassFlag) ='1'
 Or  IsNull(IsNull(M1.acmReadyFlag, M.acmReadyFlag),'') ='1'
  ) 
 And  IsNull(M1.acmMonth, M.acmMonth) <= 12
 --And IsNull(M1.acmWorkUnitNo, M.acmWorkUnitNo) = '14'   科市
 --And IsNull(M.acmKidNum,'') IN ('')   --不要限定

 )  Order by   IsNull(M1.acmYear, M.acmYear), X.acmWordNum Desc, IsNull(M1.acmNo, M.acmNo), IsNull(IsNull(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1), IsNull(M1.acmNo1, 0)) Desc 
 ) DS 
 GROUP BY acmYear, DS.acmWordNum, DS.acmNo1  Order By  acmYear, acmWordNum Desc, acmNo, acmNo1 Desc ";

            // The outer query groups DS by year, word number and acmNo1, so a plan with several
            // re-sign groups yields several rows. TOP 100 PERCENT is what lets the derived table
            // carry an ORDER BY at all; the outer ORDER BY sets the final order. acmModifyUser is
            // the modify user of the plan's latest actPay by acpModifyDTime, falling back to the
            // plan or re-sign modify user when no payment exists.
            return
                sqlstr;
        }

        /// <summary>
        /// Builds the form header for plan tmpacmYear/tmpacmNo and, when tmpacpPayNoPrv is
        /// positive, overlays source payment tmpacpPayNoPrv of plan tmpacmNoPrv in pay year
        /// tmpacpPayYear and totals its actual and converted money. Returns null when no header row
        /// matches the plan.
        /// </summary>
        public virtual ModifyFVShowView get_Modify_actReceiptAudit_FVData(
            Int16 tmpacmYear, 
            Int32 tmpacmNo, 
            Int32 tmpacmNoPrv, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNoPrv)
        {
            // Sign put on the money total before return, so the audit total shows as the negative
            // of the paid total; the detail grid uses the same -1 for ReceiptAuditMoney.
            int FirstSign = -1;
            // Only @acmYear appears in the header SQL; the plan number is matched in memory on the
            // next lines.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                new SqlParameter() { ParameterName = "acmNo", Value = tmpacmNo }
            };
            var SQLStr = getSQL_MFVData();

            var all_data = ExecQuery<Modify_actReceiptAudit_FVData>(SQLStr, parms);
            // Compares the year and AcmNo, which the SQL fills with MAX(acmNo) per group; rows of
            // other plans in the same year are fetched and then dropped here.
            var data = all_data.Where(s => (s.AcmNo == tmpacmNo) && (s.acmYear == tmpacmYear));
            // FirstOrDefault takes the first matching row in the order the query returns, which
            // under the SQL ORDER BY is the highest acmNo1 among rows sharing year, word number
            // and AcmNo. AcpMarkDate starts as the current time and changes only if a source
            // payment row is found.
            var result = data.Select(x => new ModifyFVShowView()
            {
                // 作業年度
                acmYear = DBConver.ToShort(x.acmYear),

                // 動支單號
                acmNo = DBConver.ToShort(x.AcmNo),

                // 動支計畫
                acmWordNum = x.acmWordNum,

                // 用途說明
                acmMemo = x.acmMemo,

                // 來支明細摘要
                acmSubMemo = x.acmSubMemo,

                // 動支日期
                AcmMarkDate = x.acmMarkDate,

                // 系統時間為預設(日期)
                AcpMarkDate = DateTime.Now,

                // 動支金額
                AcmMoney = x.acmMoney
            }).FirstOrDefault();
            // No header row for this plan number: there is nothing to show.
            if (result == null) return null;


            // A zero or negative tmpacpPayNoPrv skips the payment lookup. The payment keys,
            // PayName and AcpMarkUserNo then keep their defaults and AcpMoneyALL stays null, and
            // null times -1 in the lifted decimal? product below is still null.
            if (tmpacpPayNoPrv > 0)
            {
                // Reads at most one actPay row: payment tmpacpPayNoPrv in pay year tmpacpPayYear
                // under plan tmpacmNoPrv, which need not equal tmpacmNo.
                SQLStr = @"
                    select top 1 * from actPay
where  1=1
and acmYear =@acmYear
and acmNo=@acmNoPrv
and acpPayYear=@acpPayYear
and acpPayNo=@acpPayNo  ";

                // A new array for the new SQL; @acmNoPrv binds the source plan number tmpacmNoPrv
                // here, not tmpacmNo.
                parms = new SqlParameter[]
                {
                    new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                    new SqlParameter() { ParameterName = "acmNoPrv", Value = tmpacmNoPrv },
                    new SqlParameter() { ParameterName = "acpPayYear", Value = tmpacpPayYear },
                    new SqlParameter() { ParameterName = "acpPayNo", Value = tmpacpPayNoPrv }
                };

                // ToList so the Count test and the repeated FirstOrDefault calls below all read
                // the same fetched row.
                var list_actPay = ExecQuery<actPay>(SQLStr, parms).ToList();

                // With no payment row the header fields keep the plan's values.
                if (list_actPay.Count > 0)
                {
                    // 報支備註
                    result.acmMemo = list_actPay.FirstOrDefault().acpMemo;

                    // 來源報支明細摘要
                    result.acmSubMemo = list_actPay.FirstOrDefault().acpSubMemo;

                    // 報支年度
                    result.acpPayYear = list_actPay.FirstOrDefault().acpPayYear;

                    // 報支單號
                    result.acpPayNo = list_actPay.FirstOrDefault().acpPayNo;

                    // 請撥款人
                    result.PayName = list_actPay.FirstOrDefault().acpPayName;

                    //// 異動日期
                    result.AcpMarkDate = list_actPay.FirstOrDefault().acpMarkDate;


                    //// 異動人代號
                    result.AcpMarkUserNo = list_actPay.FirstOrDefault().acpMarkUserNo;
                }

                //total money
                result.AcpMoneyALL = list_actPay.Sum(x => x.acpMoney);

                //total money
                SQLStr = @"
                    select  * from actPay1
where  1=1
and acmYear =@acmYear
and acmNo=@acmNoPrv
and acpPayYear1=@acpPayYear  --有可能105報支 106轉正 所以要鎖轉正年度
and acpPayNoPrv=@acpPayNoPrv  ";


                // Same four values as the payment lookup, but here tmpacpPayNoPrv binds
                // acpPayNoPrv, so every converted row that points back to that payment is read,
                // not just one.
                parms = new SqlParameter[]
                {
                    new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                    new SqlParameter() { ParameterName = "acmNoPrv", Value = tmpacmNoPrv },
                    new SqlParameter() { ParameterName = "acpPayYear", Value = tmpacpPayYear },
                    new SqlParameter() { ParameterName = "acpPayNoPrv", Value = tmpacpPayNoPrv }
                };

                // All matching actPay1 rows are kept; only their acpMoney is used, summed on the
                // next line.
                var list_actPay1 = ExecQuery<actPay1>(SQLStr, parms).ToList();

                // Adds converted money to actual money. Worked: an actPay of 1000 and actPay1 rows
                // of 300 and 200 give 1500, which the sign step turns into -1500. An empty list
                // adds 0.
                result.AcpMoneyALL =  result.AcpMoneyALL + list_actPay1.Sum(x => x.acpMoney);

            }
                // Runs whether or not the payment branch ran, despite its indentation.
                result.AcpMoneyALL = result.AcpMoneyALL* FirstSign;

            return result;
        }
        #endregion

        #region GV get_Modify_actReceiptAudit_GVData
        /// <summary>
        /// Row shape of getSQL_MGVData: one detail line with its full key, budget codes, looked-up
        /// names and three computed sums, TotalPaid, VisaMoneyLeft and TotalPayThisTime.
        /// </summary>
        [Serializable]
        public class Modify_actReceiptAudit_GVData
        {
            // 作業年度
            //作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public Int32 acmNo { get; set; }

            // 動支明細編號
            public Int16 acvNo { get; set; }

            // 再簽次數
            public Int16 acmNo1 { get; set; }

            // 納入總表再簽次數
            public Int16 acvNo1 { get; set; }

            // 合併動支次數
            public Int16 acmNo2 { get; set; }

            // 合併動支明細表次數
            public Int16 acvNo2 { get; set; }

            // 報支單號
            public Int32 acmNoPrv { get; set; }

            // 作業年度
            public Int16 acpPayYear { get; set; }

            // 報支單號
            public Int16 acpPayNo { get; set; }

            // 分攤單號
            public Int16 acvSubNo { get; set; }

            // 計畫年度
            public Int16 acvBgtYear { get; set; }

            // 計畫月份
            public Int16 acvBgtMonth { get; set; }

            // 預算類別(參數)
            public string acvBgtSourceCode { get; set; }

            // 會計科目(參數)
            public string acvAccKind { get; set; }

            // 業務計畫(參數)
            public string acvBizCode { get; set; }

            // 歸屬年度
            public Int16 acvOutlayYear { get; set; }

            // 計畫編號(參數)
            public string acvPlanCode { get; set; }

            // 業務編號(參數)
            public string acvOutlayCode { get; set; }

            // 明細金額
            public decimal? acvMoney { get; set; }

            // 明細說明
            public string acvMemo { get; set; }

            // 預算代碼(參數)
            public string acvBgtDepCode { get; set; }

            // 是否預撥(參數)
            public string acvPrePayFlag { get; set; }

            // 審定單位(參數)
            public string inspect { get; set; }

            // 擬辦項目 YYY
            public string acvPlanCateCode { get; set; }

            // TotalPaid已審計
            public decimal? TotalPaid { get; set; }

            // VisaMoneyLeft 剩餘總數
            public decimal? VisaMoneyLeft { get; set; }

            // 會計科目
            public string AccKindName { get; set; }

            // 預算類別
            public string orgName { get; set; }

            // 來源單位
            public string acvBgtDepName { get; set; }

            // 來源用途
            public string BizName { get; set; }

            // 計畫名稱
            public string PlanName { get; set; }

            // 業務名稱
            public string OulName { get; set; }

            // 預算單位
            public string acmBgtUnitNo { get; set; }

            // 報支金額
            public decimal? TotalPayThisTime { get; set; }

            // 品質計畫 XXX
            public string acvPlanCodePN { get; set; }

            // 品質計畫 XXX
            public string acvOutlayCodePN { get; set; }

            // 品質計畫名稱
            public string PlanNamePN { get; set; }

            // 品質計畫業務名稱
            public string OulNamePN { get; set; }

            // 品質計畫別名 ZZZ
            public string plnAliasNoPN { get; set; }

            // 明細說明
            public string acvDesc { get; set; }

            // 預算來源 YYY
            public string acvPrePayKind { get; set; }

            // 審計單位名稱
            public string inspectName { get; set; }

            // 預撥明細摘要
            public string acvPrePayMemo { get; set; }
        }

        /// <summary>
        /// Detail grid row. KeyArray joins the row's eleven key fields with colons; KeyArrayEdit
        /// and a nonzero ReceiptAuditMoney appear only when a stored audit line matches the row.
        /// acvBgtMonth is nullable here though the query row's value is not.
        /// </summary>
        [Serializable]
        public class ModifyGVShowView
        {
            // 作業年度
            public Int16 acmYear { get; set; }

            // 動支單號
            public Int16 acmNo { get; set; }

            // 明細編號
            public Int16 acvNo { get; set; }

            // 再簽次數
            public Int16 acmNo1 { get; set; }

            // 納入總表再簽次數
            public Int16 acvNo1 { get; set; }

            // 合併動支次數
            public Int16 acmNo2 { get; set; }

            // 合併動支明細編號
            public Int16 acvNo2 { get; set; }

            // 報支單號
            public Int32 acmNoPrv { get; set; }

            // 報支年度
            public Int16 acpPayYear { get; set; }

            // 報支次數
            public Int16 acpPayNo { get; set; }

            // 報支分攤明細單號
            public Int16 acvSubNo { get; set; }

            // 轉正報支次數
            public Int16 acpPayNo1 { get; set; }
            // 本次審計報支明細單號
            public Int16 acvSubNo1 { get; set; }

            // 報支明細總陣列
            public string KeyArray { get; set; }

            // 報支明細總陣列
            public string KeyArrayEdit { get; set; }

            // 計畫年度
            public Int16 acvBgtYear { get; set; }

            // 計畫月份
            public Int16 ?acvBgtMonth { get; set; }

            // 擬辦會計科目 XXX
            public string AccKindName { get; set; }

            // 預算來源 YYY
            public string orgName { get; set; }

            // 預算代碼 ZZZ
            public string acvBgtDepName { get; set; }

            // 主計計畫 ____
            public string PlanName { get; set; }

            // 主計業務 ZZZ
            public string OulName { get; set; }

            // 是否預撥(參數)
            public string acvPrePayFlag { get; set; }

            // 是否預撥(名稱)
            public string acvPrePayFlagName { get; set; }

            // 擬辦金額
            public decimal? acvMoney { get; set; }

            // TotalPaid已審計
            public decimal? TotalPaid { get; set; }

            // VisaMoneyLeft
            public decimal? VisaMoneyLeft { get; set; }

            // 審計金額
            public decimal? ReceiptAuditMoney { get; set; }
        }

        private string getSQL_MGVData()
        {
            // DS unions two kinds of line. First, plan visa lines from actVisa with the re-sign
            // (actVisa1) and merge (actVisa2) layers, the deepest layer winning, and pay keys set
            // to 0. TotalPaid sums non-prepaid actPayVisa money on the same seven-part detail key
            // from payments not yet audited; VisaMoneyLeft is the line money minus all actPayVisa
            // money on that key; TotalPayThisTime adds money and adjustment for pay year
            // @acpPayYear with acpPayNoPrv 0. Worked: a line of 1000 with two such payments of 300
            // and 200 and nothing else gives TotalPaid 500 and VisaMoneyLeft 500.
            string sqlstr = @" 
       --路徑 NORVIREX_Merge\NORVIREX\NORVIREX\ShareTable\ShareTable\DAO\actReceiptAuditDAO.cs
       Select 

       CONVERT(smallint, DS.acmYear) as  acmYear
	   ,CONVERT(int,  DS.acmNo ) as  acmNo
	   ,CONVERT(smallint,  DS.acvNo) as acvNo
       ,CONVERT(smallint,  DS.acmNo1) as acmNo1
	   ,CONVERT(smallint,  DS.acvNo1) as acvNo1
       ,CONVERT(smallint,  DS.acmNo2) as acmNo2
	   ,CONVERT(smallint,  DS.acvNo2)  as  acvNo2
       ,CONVERT(int,  DS.acmNoPrv) as acmNoPrv
       ,CONVERT(smallint, DS.acpPayYear) as acpPayYear
	   ,CONVERT(smallint, DS.acpPayNo) as acpPayNo
	   ,CONVERT(smallint, DS.acvSubNo)  as acvSubNo
       ,CONVERT(smallint,  IsNull(DS.acvBgtYear, M.acmYear)) As acvBgtYear
	   ,CONVERT(smallint, IsNull(DS.acvBgtMonth , M.acmMonth)) As acvBgtMonth

       , DS.acvBgtSourceCode, DS.acvAccKind, DS.acvBizCode
       , DS.acvOutlayYear, DS.acvPlanCode, DS.acvOutlayCode
       , DS.acvMoney, DS.acvMemo
       , DS.acvBgtDepCode
       , DS.acvPrePayFlag
       , DS.inspect
       , DS.acvPlanCateCode
       , DS.TotalPaid
       , DS.VisaMoneyLeft 
       , K.AccKindName, orgName, BDV.dptName As acvBgtDepName 
       , BizName, PN.plnPlanName As PlanName 
       , O.oulOutlayName As OulName 
       , IsNull(M.acmBgtUnitNo, M.acmWorkUnitNo) As acmBgtUnitNo 
       , TotalPayThisTime 
       , DS.acvPlanCodePN, DS.acvOutlayCodePN 
       , PNN.plnPlanName As PlanNamePN, OPN.oulOutlayName As OulNamePN 
       , PNN.plnAliasNo As plnAliasNoPN 
		, DS.acvDesc, DS.acvPrePayKind 
        , AN.laName As inspectName
        , DS.acvPrePayMemo
   From ( 
 Select 
       IsNull(V1.acmYear, V.acmYear) As acmYear 
       , IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo) As acmNo
       , IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) As acvNo
       , IsNull(IsNull(V2.acmNo1, V1.acmNo1), 0) As acmNo1
       , IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) As acvNo1
       , IsNull(V2.acmNo2, 0) As acmNo2
       , IsNull(V2.acvNo2, 0) As acvNo2
       , IsNull(IsNull(IsNull(V2.acmNoPrv, V1.acmNoPrv), V.acmNoPrv), V.acmNo) As acmNoPrv 
       , 0 As acpPayYear, 0 As acpPayNo, 0 As acvSubNo 
       , IsNull(V1.acvBgtYear, V.acvBgtYear) As acvBgtYear 
       , IsNull(V1.acvBgtMonth, V.acvBgtMonth) As acvBgtMonth 
       , IsNull(IsNull(V2.acvBgtSourceCode, V1.acvBgtSourceCode), V.acvBgtSourceCode) As acvBgtSourceCode 
       , IsNull(IsNull(V2.acvAccKind, V1.acvAccKind), V.acvAccKind) As acvAccKind
       , IsNull(IsNull(V2.acvBizCode, V1.acvBizCode), V.acvBizCode) As acvBizCode
       , IsNull(IsNull(V2.acvOutlayYear, V1.acvOutlayYear), V.acvOutlayYear) As acvOutlayYear
       , IsNull(IsNull(V2.acvPlanCode, V1.acvPlanCode), V.acvPlanCode) As acvPlanCode
       , IsNull(IsNull(V2.acvOutlayCode, V1.acvOutlayCode), V.acvOutlayCode) As acvOutlayCode
       , IsNull(IsNull(V2.acvMoney, V1.acvMoney), V.acvMoney) As acvMoney
       , IsNull(IsNull(V2.acvMemo, V1.acvMemo), V.acvMemo) As acvMemo
       , IsNull(IsNull(V2.acvBgtDepCode, V1.acvBgtDepCode), V.acvBgtDepCode) As acvBgtDepCode
       , IsNull(IsNull(V2.acvPrePayFlag, V1.acvPrePayFlag), V.acvPrePayFlag) As acvPrePayFlag
       , IsNull(IsNull(V2.inspect, V1.inspect), V.inspect) As inspect
       , IsNull(IsNull(V2.acvPlanCateCode, V1.acvPlanCateCode), V.acvPlanCateCode) As acvPlanCateCode
       , (Select Sum(IsNull(acvMoney,0)  --+ IsNull(acvAdjustMoney,0)  --------------審定不需要調整數
         )
               From actPayVisa PVD 
          
               join actPay  as P     -- JOIN 主檔
			   on P.acmYear =PVD.acmYear 
			   AND P.acmNo =PVD.acmNo
			   AND p.acpPayYear =PVD.acpPayYear
			   AND p.acpPayNo =PVD.acpPayNo

               Where PVD.acmYear = IsNull(IsNull(V2.acmYear, V1.acmYear), V.acmYear) 
                       And PVD.acmNo=IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo)
                       And PVD.acvNo=IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) 
                       And PVD.acmNo1=IsNull(IsNull(V2.acmNo1, V1.acmNo1), 0)
                       And PVD.acvNo1=IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) 
                       And PVD.acmNo2= IsNull(V2.acmNo2, 0) 
                       And PVD.acvNo2= IsNull(V2.acvNo2,0) 
                       And ISNULL( PVD.acvPrePayFlag,'0')='0'   --過濾只找實支的(預撥的不要顯示)
                       AND ISNULL(P.acpIsAudit,0)=0 -- 過濾不含審計
           ) 
           As TotalPaid
       , IsNull(IsNull(IsNull(V2.acvMoney, V1.acvMoney), V.acvMoney),0)  
       - IsNull((Select Sum(IsNull(acvMoney,0) --+ IsNull(acvAdjustMoney,0) --------------審定不需要調整數
                )
               From actPayVisa PVD 
               Where PVD.acmYear = IsNull(IsNull(V2.acmYear, V1.acmYear), V.acmYear) 
                       And PVD.acmNo=IsNull(IsNull(V2.acmNo, V1.acmNo), V.acmNo)
                       And PVD.acvNo=IsNull(IsNull(V2.acvNo, V1.acvNo), V.acvNo) 
                       And PVD.acmNo1=IsNull(IsNull(V2.acmNo1, V1.acmNo1), 0)
                       And PVD.acvNo1=IsNull(IsNull(V2.acvNo1, V1.acvNo1), 0) 
                       And PVD.acmNo2= IsNull(V2.acmNo2, 0) 
                       And PVD.acvNo2= IsNull(V2.acvNo2,0) 
           ) ,0)
           As VisaMoneyLeft
      , IsNull(( Select sum(IsNull(acvMoney,0) + IsNull( acvAdjustMoney,0) ) From actPayVisa  PVD    
                Where PVD.acmYear= IsNull(V1.acmYear, V.acmYear)  And PVD.acmNo=IsNull(V1.acmNo, V.acmNo)  
                    And PVD.acvNo=IsNull(V1.acvNo, V.acvNo) And PVD.acvNo1=IsNull(V1.acvNo1,0)  
                    And PVD.acpPayYear=@acpPayYear  -----------------------------參數
					And PVD.acpPayNoPrv=0     -----------------------------參數
                ), 0) As TotalPayThisTime 
       , IsNull(IsNull(V2.acvPlanCodePN, V1.acvPlanCodePN), V.acvPlanCodePN) As acvPlanCodePN
       , IsNull(IsNull(V2.acvOutlayCodePN, V1.acvOutlayCodePN), V.acvOutlayCodePN) As acvOutlayCodePN
       , IsNull(IsNull(V2.acvDesc, V1.acvDesc), V.acvDesc) As acvDesc
       , IsNull(IsNull(V2.acvPrePayKind, V1.acvPrePayKind), V.acvPrePayKind) As acvPrePayKind
       , (Case When IsNull(IsNull(IsNull(V2.acvPrePayFlag, V1.acvPrePayFlag), V.acvPrePayFlag), '0') ='1' Then IsNull(IsNull(M2.acmMemo, M1.acmMemo), M.acmMemo) Else '' End) As acvPrePayMemo 
       From actMain M 
               Join actVisa V On M.acmYear=@acmYear  -----------------------------參數
			                 And IsNull(V.acmNoPrv, V.acmNo) =@acmNoPrv -----------------------------參數
                             And M.acmYear=V.acmYear And M.acmNo = V.acmNo 
                             And (IsNull(M.acmPassFlag, '0')='1' Or IsNull(M.acmReadyFlag,'0')='1' )
               Left Join 
               (actMain1 M1 Join actVisa1 V1 On M1.acmYear=V1.acmYear 
                       And M1.acmNo=IsNull(V1.acmNoPrv, V1.acmNo)
                       And M1.acmNo1=V1.acmNo1
               ) 
               On V1.acmYear = V.acmYear And V1.acmNo=V.acmNo And V1.acvNo=V.acvNo 
               Left Join 
               (actMain2 M2 Join actVisa2 V2 On M2.acmYear=V2.acmYear 
                       And M2.acmNo=IsNull(V2.acmNoPrv, V2.acmNo) 
                       And M2.acmNo1=V2.acmNo1 
                       And M2.acmNo2= V2.acmNo2 
               )
               On V2.acmYear=IsNull(V1.acmYear, V.acmYear)
                   And V2.acmNo=IsNull(V1.acmNo, V.acmNo)
                   And V2.acvNo=IsNull(V1.acvNo, V.acvNo)
                   And V2.acmNo1=IsNull(V1.acmNo1, 0)
                   And V2.acvNo1=IsNull(V1.acvNo1, 0)
       Where 1=1 And V.acmYear=@acmYear   -----------------------------參數
	             And IsNull(IsNull(V2.acmNoPrv, V2.acmNo), IsNull(V.acmNoPrv, V.acmNo))=@acmNoPrv   -----------------------------參數
                 
                 /*
                      And (IsNull(V1.acmNo1,0)=0
                        Or 
                      IsNull(V1.acmNo1,0) 
                            IN (SELECT MG.acmNo1 FROM actMain1Group MG
                                        WHERE (MG.acmYear = V.acmYear) 
				                    AND MG.acmNo=IsNull(IsNull(V2.acmNoPrv, V2.acmNo), IsNull(V.acmNoPrv, V.acmNo))
				                    AND ISNULL(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1)=0
		                        )
	                ) 
                 */
 Union All 
  Select
      PV.acmYear, PV.acmNo, PV.acvNo, PV.acmNo1, PV.acvNo1, PV.acmNo2, PV.acvNo2 
      , IsNull(PV.acmNoPrv, PV.acmNo) As acmNoPrv 
      , PV.acpPayYear, PV.acpPayNo, PV.acvSubNo 
      , (Select Top 1 acvBgtYear From actVisa VD 
              Where VD.acmYear=PV.acmYear And VD.acmNo=PV.acmNo And VD.acvNo=PV.acvNo
          ) 
      As acvBgtYear 
      , (Select Top 1 acvBgtMonth From actVisa VD 
          Where VD.acmYear=PV.acmYear And VD.acmNo=PV.acmNo And VD.acvNo=PV.acvNo 
          ) 
        As acvBgtMonth 
      , PV.acvBgtSourceCode, PV.acvAccKind, PV.acvBizCode
      , PV.acvOutlayYear, PV.acvPlanCode, PV.acvOutlayCode
      , PV.acvMoney, PV.acvMemo, PV.acvBgtDepCode
      , PV.acvPrePayFlag, PV.inspect, PV.acvPlanCateCode
      , (Select Sum(IsNull(PV1D.acvMoney,0) --+ IsNull(PV1D.acvAdjustMoney,0)  --------------審定不需要調整數
        )
          From actPayVisa1 PV1D 
              
                 join actPay1  as P1   -- JOIN 主檔
			   on P1.acmYear =PV1D.acmYear 
			   AND P1.acmNo =PV1D.acmNo
			   AND p1.acpPayYear =PV1D.acpPayYear
			   AND p1.acpPayNo =PV1D.acpPayNo
			   AND P1.acpPayNo1 =PV1D.acpPayNo1


              Where   PV1D.acmYear =PV.acmYear 
                  And PV1D.acmNo=PV.acmNo
                  And PV1D.acvNo=PV.acvNo
                  And PV1D.acmNo1=PV.acmNo1
                  And PV1D.acvNo1=PV.acvNo1
                  And PV1D.acmNo2=PV.acmNo2
                  And PV1D.acvNo2=PV.acvNo2
                  AND ISNULL(P1.acpIsAudit,0) =0 --過濾審定資料
         ) 
          As TotalPaid
      , IsNull(PV.acvMoney,0)  
         - IsNull((Select Sum(IsNull(PV1D.acvMoney,0)  --+ IsNull(PV1D.acvAdjustMoney,0)  --------------審定不需要調整數
         )
          From actPayVisa1 PV1D 
          Where PV1D.acmYear =PV.acmYear 
          And PV1D.acmNo=PV.acmNo
          And PV1D.acvNo=PV.acvNo 
          And PV1D.acmNo1=PV.acmNo1
          And PV1D.acvNo1=PV.acvNo1
          And PV1D.acmNo2=PV.acmNo2
          And PV1D.acvNo2=PV.acvNo2
           And PV1D.acpPayYear=PV.acpPayYear
           And PV1D.acpPayNo=PV.acpPayNo
           And PV1D.acvSubNo=PV.acvSubNo  
          )  ,0)
          As VisaMoneyLeft
       , ( Select Sum(IsNull(acvMoney,0) + IsNull(acvAdjustMoney,0)) From actPayVisa1 PV1D Where PV1D.acmYear=PV.acmYear And PV1D.acmNo=PV.acmNo And PV1D.acvNo=PV.acvNo                  And PV1D.acmNo1=PV.acmNo1 And PV1D.acvNo1=PV.acvNo1  
                 And PV1D.acmNo2=PV.acmNo2 And PV1D.acvNo2=PV.acvNo2 
                 And PV1D.acpPayYear=PV.acpPayYear And PV1D.acpPayNo=PV.acpPayNo  
                 And PV1D.acvSubNo =PV.acvSubNo And PV1D.acpPayNoPrv=0
                   ) As TotalPayThisTime 
         , PV.acvPlanCodePN, PV.acvOutlayCodePN 
			, PV.acvDesc, PV.acvPrePayKind 
       , (Case When IsNull(PV.acvPrePayFlag, '0')='1' Then P.acpMemo Else '' End) As acvPrePayMemo 
      From actPayVisa PV 
          Join actPay P On PV.acmYear=P.acmYear And P.acmNo=IsNull(PV.acmNoPrv, PV.acmNo) And P.acpPayYear=PV.acpPayYear And P.acpPayNo=PV.acpPayNo 
                         And (IsNull(acpPassFlag, '0') ='1' Or IsNull(acpReadyFlag,'0') ='1')
      Where 1=1 And IsNull(PV.acvPrePayFlag,'0')='1' 
	  And PV.acmYear=@acmYear     -----------------------------參數
	  And P.acmNo=@acmNoPrv       -----------------------------參數
                /*
                 And (IsNull(P.acmNo1,0)=0
                        Or 
                      IsNull(P.acmNo1,0) 
                            IN (SELECT MG.acmNo1 FROM actMain1Group MG
                                        WHERE (MG.acmYear = P.acmYear) 
				                    AND MG.acmNo=P.acmNo 
				                    AND ISNULL(IsNull(MG.acmTopNo1, MG.acmSourNo1), MG.acmNo1)=0
		                        )
	                )
                   */
   ) DS 
      Left join actMain M ON M.acmYear=DS.acmYear And M.acmNo= isnull(DS.acmNoPrv, DS.acmNo) 
 Left Join codAccKindName K On DS.acvAccKind = K.accKind    
 Left Join codBgtOrigin BO On DS.acvBgtSourceCode = BO.orgCode  
 Left Join codPlanCode PN On DS.acvPlanCode = PN.plnPlanCode   And IsNull(DS.acvOutlayYear,'') = PN.codCodeVer   
 Left Join codOutlayCode O On DS.acvOutlayCode = O.oulOutlayCode   And DS.acvOutlayYear = O.codCodeVer   
 Left Join codPlanCodePN PNN On DS.acvPlanCodePN = PNN.plnPlanCode   And IsNull(DS.acvOutlayYear,'') = PNN.codCodeVer   
 Left Join codOutlayCodePN OPN On DS.acvOutlayCodePN = OPN.oulOutlayCode   And DS.acvOutlayYear = OPN.codCodeVer   
 Left Join codBizName BZ On DS.acvBizCode = BZ.BizCode  And IsNull(DS.acvOutlayYear, '') = BZ.codCodeVer    
 Left Join codDepartName BD On  BD.dptCode  = IsNull(M.acmBgtUnitNo, M.acmMarkUnitNo)   
 Left Join codDepartName BDV On  BDV.dptCode  =  IsNull(DS.acvBgtDepCode, IsNull(M.acmBgtUnitNo, M.acmMarkUnitNo))   
  Left Join codLocalAuditName AN On AN.laCode=DS.inspect
   Where 1=1 
And DS.acmYear=@acmYear 
And DS.acmNoPrv=@acmNoPrv    -----------------------------參數
 Order By DS.acmYear, DS.acmNo, DS.acvNo, DS.acmNo1, DS.acvNo1, DS.acmNo2, DS.acvNo2, DS.acpPayYear, DS.acpPayNo, DS.acvSubNo ";

            // Second, prepaid lines (actPayVisa with acvPrePayFlag '1' under a passed or ready
            // payment of plan @acmNoPrv) keep their own pay keys. Their TotalPaid sums actPayVisa1
            // money on the same detail key from conversions not yet audited, VisaMoneyLeft
            // subtracts only conversions of the same payment and sub number, and TotalPayThisTime
            // counts conversions with acpPayNoPrv 0. Budget year and month fall back to the
            // plan's, and names come from code tables by left join, so a missing code leaves its
            // name null.
            return sqlstr;
        }

        /// <summary>
        /// Builds the detail grid of the audit form: each line with a nonzero TotalPaid and, when
        /// tmpacpPayNoPrv is positive, the amounts of the stored audit entry with that number laid
        /// over the matching lines. Returns an empty list, not null, when nothing matches.
        /// </summary>
        public virtual List<ModifyGVShowView> get_Modify_actReceiptAudit_GVData(
            Int16 tmpacmYear, 
            Int32 tmpacmNo, 
            Int32 tmpacmNoPrv, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNoPrv)
        {
            // Negates stored audit money into ReceiptAuditMoney below.
            int FirstSign = -1;
            // @acmNoPrv takes tmpacmNo, so the SQL lists the lines whose source plan number equals
            // that plan number.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                new SqlParameter() { ParameterName = "acmNoPrv", Value = tmpacmNo },
                new SqlParameter() { ParameterName = "acpPayYear", Value = tmpacpPayYear }
            };
           
    

            string SQLStr = getSQL_MGVData();
            // ToList runs the detail SQL once; the filter and projection below work on these rows
            // in memory.
            var all_data = ExecQuery<Modify_actReceiptAudit_GVData>(SQLStr, parms).ToList();

            
            var result = all_data.Where(x => DBConver.ToDecimal(x.TotalPaid) != 0).Select(x => new ModifyGVShowView()
            {
                // 作業年度
                acmYear = x.acmYear,

                // 動支單號
                acmNo = DBConver.ToShort(x.acmNo),

                // 報支單號
                acmNoPrv = x.acmNoPrv,

                // 報支年度
                acpPayYear = x.acpPayYear,


           
                // 報支單號
                acpPayNo = x.acpPayNo,


                acvNo = x.acvNo,

                // 再簽
                acmNo1 = x.acmNo1,

                // 再簽
                acvNo1 = x.acvNo1,

                // 合併動支
                acmNo2 = x.acmNo2,

                // 合併動支
                acvNo2 = x.acvNo2,

                // 分攤單號
                acvSubNo = x.acvSubNo,

                KeyArray =    x.acmYear.ToString() + ":"  +
                                x.acmNo.ToString() + ":"  +
                                x.acvNo.ToString() + ":"  +
                                x.acmNo1.ToString() + ":"  +
                                x.acvNo1.ToString() + ":"  +
                                x.acmNo2.ToString() + ":"  +
                                x.acvNo2.ToString()  + ":"  +
                                x.acmNoPrv.ToString()  + ":"  +
                                x.acpPayYear.ToString()+ ":"  +
                                x.acpPayNo + ":"  +
                                x.acvSubNo.ToString()  ,


                //報支明細
                
                acvBgtYear = DBConver.ToShort(x.acvBgtYear),
                acvBgtMonth = x.acvBgtMonth,
                AccKindName = x.AccKindName,
                orgName = x.orgName,
                acvBgtDepName = x.acvBgtDepName,
                PlanName = x.PlanName,
                OulName = x.OulName,
                acvMoney = x.acvMoney,
                TotalPaid = x.TotalPaid,
                VisaMoneyLeft= x.VisaMoneyLeft,
                ReceiptAuditMoney = 0,
                acvPrePayFlag = x.acvPrePayFlag,
                acvPrePayFlagName = ((x.acvPrePayFlag ?? "").Equals("1") ? "轉正" : "實支"),



            }).ToList() ;

            // A positive tmpacpPayNoPrv names a stored audit entry whose actual and converted
            // lines are laid over the grid; otherwise each ReceiptAuditMoney stays 0 and
            // KeyArrayEdit null.
            if (tmpacpPayNoPrv > 0) 
            {
                // Reads audited actPayVisa lines of plan tmpacmNo with payment number
                // tmpacpPayNoPrv in any pay year; the join to actPay matches year, plan and pay
                // year and requires acpIsAudit 1.
                SQLStr = @"
select * from actPayVisa pv
   join actPay  p  
      on    p.acmYear =pv.acmYear  
     and   ISNULL (pv.acmNoPrv,pv.acmno)=p.acmNo 
     and   p.acpPayYear=pv.acpPayYear  

where  1=1
and pv.acmYear =@acmYear
and pv.acmNo=@acmNo
--and pv.acpPayYear=@acpPayYear 不要鎖年度 
and pv.acpPayNo=@acpPayNo  
and p.acpIsAudit=1 ";

                // No pay year is bound, in line with the query having no pay-year filter.
                parms = new SqlParameter[]
                {
                    new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                    new SqlParameter() { ParameterName = "acmNo", Value = tmpacmNo },
                    new SqlParameter() { ParameterName = "acpPayNo", Value = tmpacpPayNoPrv }
                };
                    var list_actPvisa = ExecQuery<actPayVisa>(SQLStr, parms).ToList();

                // Lines are applied in the order returned; a later line matching the same row
                // overwrites the earlier amount and key, so the last match wins.
                foreach (actPayVisa tmpinfo in list_actPvisa)
                {
                    // Compares every part of the detail key. Plan lines from the first SQL part
                    // carry acpPayYear 0, and for them the pay-year test reduces to the year test
                    // already made, so any pay year matches; prepaid lines compare pay years
                    // directly. An audit line with no matching grid row is skipped.
                    var findinfo = result.Where(x => (x.acmYear == tmpinfo.acmYear && x.acmNo == DBConver.ToShort(tmpinfo.acmNo) && x.acvNo== tmpinfo.acvNo
                                                            && x.acmNo1 == tmpinfo.acmNo1 && x.acvNo1== tmpinfo.acvNo1 && x.acmNo2== tmpinfo.acmNo2 && x.acvNo2 == tmpinfo.acvNo2 && x.acmNoPrv == tmpinfo.acmNoPrv   
                                                            && (x.acpPayYear == 0 ? x.acmYear == tmpinfo.acmYear : x.acpPayYear == tmpinfo.acpPayYear )  
                                            )).FirstOrDefault();
                    if (findinfo != null)
                    {
                        // Worked: a stored audit line of 500 shows as -500.
                        findinfo.ReceiptAuditMoney = tmpinfo.acvMoney * FirstSign;
                        // The stored line's own key, in the same eleven-field colon format as
                        // KeyArray.
                        findinfo.KeyArrayEdit =
                                          tmpinfo.acmYear.ToString() + ":" +
                                          tmpinfo.acmNo.ToString() + ":" +
                                          tmpinfo.acvNo.ToString() + ":" +
                                          tmpinfo.acmNo1.ToString() + ":" +
                                          tmpinfo.acvNo1.ToString() + ":" +
                                          tmpinfo.acmNo2.ToString() + ":" +
                                          tmpinfo.acvNo2.ToString() + ":" +
                                          tmpinfo.acmNoPrv.ToString() + ":" +
                                          tmpinfo.acpPayYear.ToString() + ":" +
                                          tmpinfo.acpPayNo + ":" +
                                          tmpinfo.acvSubNo.ToString();
                    }

                }


                // Converted audit lines (actPayVisa1 under an audited actPay1) of the same plan
                // whose conversion number acpPayNo1 equals tmpacpPayNoPrv, with no year filter.
                SQLStr = @"
select * from actPayVisa1 pv
   join actPay1  p  
      on    p.acmYear =pv.acmYear  
     and   ISNULL (pv.acmNoPrv,pv.acmno)=p.acmNo 
     and   p.acpPayNo =pv.acpPayNo
 and   p.acpPayNo1 =pv.acpPayNo1
     and   p.acpPayYear=pv.acpPayYear  

where  1=1
and pv.acmYear =@acmYear
and pv.acmNo=@acmNo
--and pv.acpPayYear=@acpPayYear 
--and pv.acpPayYear1=@acpPayYear  --105年度報支資料有可能106年度轉正 所以要用acpPayYear1找 ,不要鎖年度 讓他自己找

and pv.acpPayNo1=@acpPayNo1  
and p.acpIsAudit=1 ";

                // The same tmpacpPayNoPrv value binds @acpPayNo1 here.
                parms = new SqlParameter[]
                {
                    new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                    new SqlParameter() { ParameterName = "acmNo", Value = tmpacmNo },
                    new SqlParameter() { ParameterName = "acpPayNo1", Value = tmpacpPayNoPrv }
                };
                    var list_actPvisa1 = ExecQuery<actPayVisa1>(SQLStr, parms).ToList();

                foreach (actPayVisa1 tmpinfo in list_actPvisa1)
                {
                    // Unlike the actual-payment match, acpPayNo and acpPayYear must both be equal
                    // here, so a plan line with 0 pay keys matches only a converted line stored
                    // with 0 keys.
                    var findinfo = result.Where(x => (x.acmYear == tmpinfo.acmYear && x.acmNo == DBConver.ToShort(tmpinfo.acmNo) && x.acvNo == tmpinfo.acvNo
                                                            && x.acmNo1 == tmpinfo.acmNo1 && x.acvNo1 == tmpinfo.acvNo1 && x.acmNo2 == tmpinfo.acmNo2 && x.acvNo2 == tmpinfo.acvNo2 && x.acmNoPrv == tmpinfo.acmNoPrv
                                                            && x.acpPayNo == tmpinfo.acpPayNo 
                                                            && x.acpPayYear == tmpinfo.acpPayYear  
                                            )).FirstOrDefault();
                    if (findinfo != null)
                    {
                        findinfo.ReceiptAuditMoney = tmpinfo.acvMoney * FirstSign;
                        // Thirteen fields: the eleven of KeyArray plus acpPayNo1 and acvSubNo1, so
                        // a converted line's key differs from an actual line's by field count.
                        findinfo.KeyArrayEdit =
                                          tmpinfo.acmYear.ToString() + ":" +
                                          tmpinfo.acmNo.ToString() + ":" +
                                          tmpinfo.acvNo.ToString() + ":" +
                                          tmpinfo.acmNo1.ToString() + ":" +
                                          tmpinfo.acvNo1.ToString() + ":" +
                                          tmpinfo.acmNo2.ToString() + ":" +
                                          tmpinfo.acvNo2.ToString() + ":" +
                                          tmpinfo.acmNoPrv.ToString() + ":" +
                                          tmpinfo.acpPayYear.ToString() + ":" +
                                          tmpinfo.acpPayNo + ":" +
                                          tmpinfo.acvSubNo.ToString()+":"+
                                         tmpinfo.acpPayNo1.ToString()+":"+
                                        tmpinfo.acvSubNo1.ToString() ;
                    }
                }

            }


           // The same list instance the loops edited.
           return result;
        }

        #endregion

        #region  FV GetData Default

        /// <summary>
        /// Builds an unsaved actPay header for a new audit entry of plan tmpacmYear/tmpacmNo from
        /// the same header SQL as the form, copying user, memo, flags, payer and re-sign number
        /// from the plan and setting the rest to fixed defaults. Returns null when the plan is not
        /// found.
        /// </summary>
        public virtual actPay get_actPayDefaultData(
            Int16 tmpacmYear, 
            Int32 tmpacmNo, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNo)
        {
            // Only @acmYear appears in the header SQL; the plan number is matched in memory.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                new SqlParameter() { ParameterName = "acmNo", Value = tmpacmNo }
            };
            

            var SQLStr = getSQL_MFVData();

            // FirstOrDefault gives null when no plan row matches; then there is no default header.
            var all_data = ExecQuery<Modify_actReceiptAudit_FVData>(SQLStr, parms).AsQueryable();
            // AsQueryable over the fetched rows runs this Where in memory, matching year and AcmNo
            // (the MAX per group) and taking the first in returned order.
            var data =all_data.Where(s => (s.AcmNo == tmpacmNo) && (s.acmYear == tmpacmYear)).FirstOrDefault();
            if (data == null) return null;
            // The header takes the plan year as its pay year and 0 as acpPayNo; getMaxactPayNo
            // below computes a next free number. acpMarkDate and acmDate use
            // Convert.ToDateTime(DateTime.Now.ToShortDateString()), which keeps today's date with
            // the time cut to midnight by formatting and parsing in the current culture. acmNo1
            // goes from Int16 to Int32 through ToString and Int32.Parse.
            var result = new actPay();


            //報支年度
            result.acmYear = data.acmYear;

            //動支單號
            result.acmNo = data.AcmNo;

            //報支年度
            result.acpPayYear = data.acmYear;

            //報支單號
            result.acpPayNo = 0;

            //月
            result.acpPayMonth = DBConver.ToShort(DateTime.Now.Month);

            //日
            result.acpPayDay = DBConver.ToShort(DateTime.Now.Day);

            //類別(參數)
            result.acpPayKind = null;

            //需用單位
            result.acpBgtUnitNo = null;

            //動支人開單日期
            result.acpMarkDate = Convert.ToDateTime(DateTime.Now.ToShortDateString());

            //業務承辦人
            result.acpTeaCode = null;

            //登入單位
            result.acpMarkUnitNo = null;

            //登入科內代號(預設null)
            result.acpMarkUnitSubNo =null;

            //動支人員開單人代號
            result.acpMarkUserNo = data.acmMarkUserNo;

            //應付款金額
            result.acpMoney = 0;

            //用途說明
            result.acpMemo = data.acmMemo;

            //動支人開單人金額
            result.acpDtlMoney = null;

            // Left null with the other fields an audit header does not fill. acpIsAudit is set to
            // "1" at the end, the same flag the SQL texts above test to tell audit entries from
            // ordinary payments.
            result.acpPayCnt = null;

            //類別(參數)
            result.acpProdVisaKind = data.acmProdVisaKind;

            //保留項
            result.acpGroupNo = null;

            //新增日期
            result.acpCreateDTime = DateTime.Now;

            //新增用戶代號
            result.acpCreateUser = data.acmMarkUserNo;

            //異動日期
            result.acpModifyDTime = DateTime.Now;

            //異動用戶代號
            result.acpModifyUser = data.acmModifyUser;

            //是否審核
            result.acpPassFlag = data.acmPassFlag;

            //審核日期
            result.acpPassDate = data.acmPassDate;

            //本次審核核准應付款
            result.acpPassMoney = null;

            //本次審核核准批次
            result.acpPassBat = null;

            //實際審計備註
            result.acpPassMemo = null;

            //審計日期時分秒
            result.acpPassDTime = DateTime.Now;

            //審計人
            result.acpPassUser = null;

            //基價(報支)預計之後會棄用
            result.acpBasePrice = null;

            //再簽次數
            result.acmNo1 = Int32.Parse(data.AcmNo1.ToString());

            //請撥款人
            result.acpPayName = data.acmPayName;

            //動支人員開單日期-年
            result.acmDate = Convert.ToDateTime(DateTime.Now.ToShortDateString());

            //單位審核是否重新顯示給業務人
            result.acpUnitPassFlag = "0";

            //單位審計日期
            result.acpUnitPassDate = null;

            //單位審計時分秒
            result.acpUnitPassDTime = null;

            //單位審計開單人
            result.acpUnitPassUser = null;

            //單位核准應付款
            result.acpUnitPassMoney = null;

            //單位退件備註
            result.acpUnitPassMemo = null;

            //外來鍵[非 FK 而是主計傳給行政的識別字]
            result.FK_VisaNo = null;

            //是否要自動產生PrePay資料
            result.acpAutoPrePayFlag = null;

            //本次報支是否為分配數[0：非分配數；1：分配數]
            result.acpEtcPayment = data.acmEtcPayment;

            //來源動支計畫主摘要
            result.acpSubMemo = data.acmSubMemo;

            //業務單位登入完成按鈕是否有登入
            result.acpReadyFlag = "0";

            //資料異動時間(該筆資料主檔密碼鎖定使用)
            result.acpUserModifyDTime = null;

            //小時
            result.acpPayHour = null;


            //退件時間
            result.acpReturnDate = null;

            //預算來源櫃及編號前2碼並排[123][ex.  [32], [3L]， [AL] ]
            result.acpPrePayDate = null;

            //[動支人開單員編](行政鎖主計)
            result.acpEtcPayWordNum = null;

            //舊次數
            result.acpPayNo_Old = null;

            //可用來顯示批次房返說明或追蹤其他情境使用。
            result.acpBatchMemo = null;

            //來源報支次數
            result.acpPayNoPrv = null;

            //作業流程類別[01 為一般無方法式；06為淨額轉帳；07 為零售週轉基金]
            result.acpProcessType = null;

            //是否產生政策性原因of自動預留用的 [0：一般作業單動支 1: 政策性自動報支]
            result.acmAutoPrePayFlag = "0";

            //直撥款項[1代表要直接撥款 (直撥後會判斷是否入繳庫表)]
            result.acpDirectPay = null;

            //預算來源櫃及編號前2碼並排[123][ex.  [32], [3L]， [AL] ]
            result.acpPrePayName = null;

            //預留數轉實支
            result.acpAutoShouldPayFlag = null;

            // 審計狀態
            result.acpIsAudit = "1";

            // The record is only built here; nothing is written to the database.
            return result;
        }
        /// <summary>
        /// Turns each detail line with a nonzero TotalPaid into an unsaved actPayVisa for the new
        /// audit entry. It runs the same SQL with the same three parameters and the same filter as
        /// get_Modify_actReceiptAudit_GVData, so the records line up one to one, in order, with the
        /// grid rows before audit amounts are laid over them; a change to one filter must be made
        /// in both.
        /// </summary>
        public virtual List<actPayVisa> get_actPayVisaDefaultData(
            Int16 tmpacmYear,
            Int32 tmpacmNo, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNoPrv)
        {
            // @acmNoPrv takes tmpacmNo, as in the detail grid.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                new SqlParameter() { ParameterName = "acmNoPrv", Value = tmpacmNo },
                new SqlParameter() { ParameterName = "acpPayYear", Value = tmpacpPayYear }
            };
            string SQLStr = getSQL_MGVData();


            var all_data = ExecQuery<Modify_actReceiptAudit_GVData>(SQLStr, parms).ToList();

            // Key fields, budget codes, acvMoney, memo and inspect come from the line.
            // acvVisaMoney and acvAdjustMoney start at 0, acvFinalKind at "1", acvExchNo and
            // acvExchPassNo at "000000", and the final, make and pass dates at today with no time.
            // acpPayYear and acpPayNo carry the line's own keys, which are 0 for plan lines.
            var result = all_data.Where(x => DBConver.ToDecimal(x.TotalPaid) != 0)
                .Select(x => new actPayVisa()
                {

                    //作業年度
                    acmYear = x.acmYear,

                    //動支單號
                    acmNo = x.acmNo,

                    //報支年度
                    acpPayYear = x.acpPayYear,

                    //報支單號
                    acpPayNo = x.acpPayNo,


                    //動支明細編號
                    acvNo = x.acvNo,

                    //再簽次數
                    acmNo1 = x.acmNo1,

                    //納入總表再簽次數
                    acvNo1 = x.acvNo1,

                    //合併動支次數
                    acmNo2 = x.acmNo2,

                    //合併動支明細表次數
                    acvNo2 = x.acvNo2,

                    //分攤單號
                    acvSubNo = x.acvSubNo,

                    //報支單號
                    acmNoPrv = x.acmNoPrv,

                    //預算來源編號
                    acvPlanCode = x.acvPlanCode,

                    //計畫編號年度
                    acvOutlayYear = x.acvOutlayYear,

                    //業務計畫編號
                    acvOutlayCode = x.acvOutlayCode,

                    //預算類別
                    acvBgtSourceCode = x.acvBgtSourceCode,

                    //會計科目
                    acvAccKind = x.acvAccKind,

                    //業務計畫
                    acvBizCode = x.acvBizCode,

                    //是否為預撥轉正
                    acvPrePayFlag = x.acvPrePayFlag,




                    //審計總額『包含實支及轉正』
                    acvVisaMoney = 0,

                    //使用年度預算數
                    acvMoney = x.acvMoney,

                    //延遲原因
                    acvDateMemo = null,

                    //明細說明
                    acvMemo = x.acvMemo,

                    //決行方式
                    acvFinalKind = "1",

                    //決行日期
                    acvFinalDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),

                    //調整數
                    acvAdjustMoney = 0,

                    //處理人
                    acvTranID = null,

                    //進整批
                    acvTranBNo = null,

                    //處理日期
                    acvTranDTime = null,

                    //填單人
                    acvTranUser = null,

                    //一次簽結號
                    acvExchNo = "000000",

                    acvPassMoney = null,

                    acvPassAdjustMoney = null,

                    //審定單位
                    inspect = x.inspect,

                    //外來鍵[非 FK 而是主計傳給行政的識別字]
                    FK_VisaNo = null,

                    //外來鍵[非 FK 而是主計傳給行政的識別字]
                    FK_DetailNo = null,

                    //預算代碼
                    acvBgtDepCode = x.acvBgtDepCode,

                    //應付欵入帳 ( NULL:否 ,  1:可)
                    acvAccPayFlag = null,

                    //應付欵入帳日期
                    acvAccPayDate = null,

                    // 擬辦項目 [須設定一組新的參數]
                    acvPlanCateCode = x.acvPlanCateCode,

                    acvCostKind = null,

                    //出納沖轉機制[出納科人員代號]
                    acvWTranID = null,

                    //出納沖轉機制[出納科主計業務進整批]
                    acvWTranBNo = null,

                    //出納沖轉機制[出納科完成時間]
                    acvWTranDTime = null,

                    //出納沖轉機制[出納科填單人]
                    acvWTranUser = null,

                    //出納沖轉機制[出納科外準會一次簽結號]
                    acvWExchNo = null,

                    //分配度分割[S A0111 , M A0112 , L A0113 ]
                    acvBgtKindSet = null,

                    //次序2用途說明
                    acvDesc = null,

                    //品質計畫  XXX
                    acvPlanCodePN = null,

                    //品質計畫  XXX
                    acvOutlayCodePN = null,

                    //品質計畫業務來源動支計畫子號(原acmNo1 -> 改成acpPayNoPrv)
                    acpPayNoPrv = null,

                    //是否於次年度使用
                    acvNextYearFlag = null,

                    //預算來源 YYY
                    acvPrePayKind = null,

                    //轉正機制的批次使用 
                    acvMixPayGrpNo = null,


                    //審計報支明細的年度acmNo1Prv(對應acpPayYear1)
                    acpPayYear1 = null,


                    //產生機制=0:一般案建立;1:修編轉正,2.補助案轉正
                    acvAutoTRFlag = null,


                    //舊的再簽次數acmNo1
                    acmNo1Prv = null,


                    //核出日期
                    acvExchMakeDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),


                    //審定日期
                    acvExchPassDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),

                    //分攤比例(1.0、 1.5、 2.0、 0.5、 0.59)
                    acvShareRate = null,

                    //審計單號
                    acvExchPassNo = "000000",

                    //轉實支項目
                    acvShouldPayFlag = null,


                    //本科管理科目
                    acvBgtKindMoney = null

                }).ToList();
            // An empty list when no line has been paid against.
            return result;

        }

        /// <summary>
        /// Same rows, order and mapping as get_actPayVisaDefaultData, built as actPayVisa1 records
        /// for converted payments. Fewer fields are set: acvDateMemo, acvAccPayFlag, acvShareRate
        /// and others are not assigned, nor are acpPayNo1 and acvSubNo1.
        /// </summary>
        public virtual List<actPayVisa1> get_actPayVisa1DefaultData(
            Int16 tmpacmYear,
            Int32 tmpacmNo,
            Int16 tmpacpPayYear,
            Int16 tmpacpPayNoPrv)
        {
            // Same parameters as the detail grid; @acmNoPrv again takes tmpacmNo.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter() { ParameterName = "acmYear", Value = tmpacmYear },
                new SqlParameter() { ParameterName = "acmNoPrv", Value = tmpacmNo },
                new SqlParameter() { ParameterName = "acpPayYear", Value = tmpacpPayYear }
            };
            string SQLStr = getSQL_MGVData();


            var all_data = ExecQuery<Modify_actReceiptAudit_GVData>(SQLStr, parms).ToList();

            // The TotalPaid filter matches the grid's, so both lists hold the same lines.
            var result = all_data.Where(x => DBConver.ToDecimal(x.TotalPaid) != 0)
                .Select(x => new actPayVisa1()
                {

                    //作業年度
                    acmYear = x.acmYear,

                    //動支單號
                    acmNo = x.acmNo,

                    //報支年度
                    acpPayYear = x.acpPayYear,

                    //報支單號
                    acpPayNo = x.acpPayNo,


                    //動支明細編號
                    acvNo = x.acvNo,

                    //再簽次數
                    acmNo1 = x.acmNo1,

                    //納入總表再簽次數
                    acvNo1 = x.acvNo1,

                    //合併動支次數
                    acmNo2 = x.acmNo2,

                    //合併動支明細表次數
                    acvNo2 = x.acvNo2,

                    //分攤單號
                    acvSubNo = x.acvSubNo,

                    //報支單號
                    acmNoPrv = x.acmNoPrv,

                    //預算來源編號
                    acvPlanCode = x.acvPlanCode,

                    //計畫編號年度
                    acvOutlayYear = x.acvOutlayYear,

                    //業務計畫編號
                    acvOutlayCode = x.acvOutlayCode,

                    //預算類別
                    acvBgtSourceCode = x.acvBgtSourceCode,

                    //會計科目
                    acvAccKind = x.acvAccKind,

                    //業務計畫
                    acvBizCode = x.acvBizCode,

                    //是否為預撥轉正
                    acvPrePayFlag = x.acvPrePayFlag,




                    //審計總額『包含實支及轉正』
                    acvVisaMoney = 0,

                    //使用年度預算數
                    acvMoney = x.acvMoney,

                    //明細說明
                    acvMemo = x.acvMemo,

                    //決行方式
                    acvFinalKind = "1",

                    //決行日期
                    acvFinalDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),

                    //調整數
                    acvAdjustMoney = 0,

                    //處理人
                    acvTranID = null,

                    //進整批
                    acvTranBNo = null,

                    //處理日期
                    acvTranDTime = null,

                    //填單人
                    acvTranUser = null,

                    //一次簽結號
                    acvExchNo = "000000",

                    acvPassMoney = null,

                    acvPassAdjustMoney = null,

                    //審定單位
                    inspect = x.inspect,

                    //外來鍵[非 FK 而是主計傳給行政的識別字]
                    FK_VisaNo = null,

                    //外來鍵[非 FK 而是主計傳給行政的識別字]
                    FK_DetailNo = null,

                    //預算代碼
                    acvBgtDepCode = x.acvBgtDepCode,

                    //擬辦科目
                    acvPlanCateCode = x.acvPlanCateCode,

                    acvCostKind = null,

                    //出納沖轉機制[出納科人員代號]
                    acvWTranID = null,

                    //出納沖轉機制[出納科主計業務進整批]
                    acvWTranBNo = null,

                    //出納沖轉機制[出納科完成時間]
                    acvWTranDTime = null,

                    //出納沖轉機制[出納科填單人]
                    acvWTranUser = null,

                    //出納沖轉機制[出納科外準會一次簽結號]
                    acvWExchNo = null,

                    //分配度分割[S A0111 , M A0112 , L A0113 ]
                    acvBgtKindSet = null,

                    //次序2用途說明
                    acvDesc = null,

                    //品質計畫  XXX
                    acvPlanCodePN = null,

                    //品質計畫  XXX
                    acvOutlayCodePN = null,

                    //品質計畫業務來源動支計畫子號(原acmNo1 -> 改成acpPayNoPrv)
                    acpPayNoPrv = null,


                    //預算來源 YYY
                    acvPrePayKind = null,

                    //轉正機制的批次使用 
                    acvMixPayGrpNo = null,


                    //審計報支明細的年度acmNo1Prv(對應acpPayYear1)
                    acpPayYear1 = null,


                    //產生機制=0:一般案建立;1:修編轉正,2.補助案轉正
                    acvAutoTRFlag = null,


                    //舊的再簽次數acmNo1
                    acmNo1Prv = null,


                    //核出日期
                    acvExchMakeDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),


                    //審定日期
                    acvExchPassDate = Convert.ToDateTime(DateTime.Now.ToShortDateString()),

                    //審計單號
                    acvExchPassNo = "000000",


                    //本科管理科目
                    acvBgtKindMoney = null

                }).ToList();
            return result;

        }


        /// <summary>
        /// Returns get_actPayDefaultData's header unchanged, so the result is null when the plan is
        /// not found.
        /// </summary>
        public actPay SetActPayData(
            Int16 tmpacmYear, 
            Int32 tmpacmNo, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNo)
        {
            // This instance is replaced on the next line and never returned.
            var actPayData = new actPay();
            actPayData = get_actPayDefaultData(tmpacmYear, tmpacmNo, tmpacpPayYear, tmpacpPayNo);

            return actPayData;
        }
        /// <summary>
        /// Returns get_actPayVisaDefaultData's list unchanged; it is empty when no line has been
        /// paid against.
        /// </summary>
        public List<actPayVisa> SetActPayVisaData(
            Int16 tmpacmYear, 
            Int32 tmpacmNo, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNoPrv)
        {
            // This empty list is replaced on the next line.
            var actPayVisaData = new List<actPayVisa>();
            actPayVisaData = get_actPayVisaDefaultData(tmpacmYear, tmpacmNo, tmpacpPayYear, tmpacpPayNoPrv);

            return actPayVisaData;
        }
        /// <summary>
        /// Returns get_actPayVisa1DefaultData's list unchanged.
        /// </summary>
        public List<actPayVisa1> SetActPayVisa1Data(
            Int16 tmpacmYear, 
            Int32 tmpacmNo, 
            Int16 tmpacpPayYear, 
            Int16 tmpacpPayNoPrv)
        {
            // This empty list is replaced on the next line.
            var actPayVisa1Data = new List<actPayVisa1>();
            actPayVisa1Data = get_actPayVisa1DefaultData(tmpacmYear, tmpacmNo, tmpacpPayYear, tmpacpPayNoPrv);

            return actPayVisa1Data;
        }


        /// <summary>
        /// Next payment number for a plan. The WHERE filters only acmYear and acmNo, so the maximum
        /// runs across every pay year of the plan.
        /// </summary>
        public int getMaxactPayNo(int acmYear, int acmNo, int acpPayYear)
        {
            // Worked: payments 1, 2 and 5 give 6; a plan with no payments gives ISNULL(NULL, 0) +
            // 1 = 1.
            string sqlStr = @"
SELECT  ISNULL(MAX(acpPayNo) , 0) + 1    as  acpPayNo  FROM  actPay
WHERE acmYear =@acmYear
AND   acmNo=@acmNo
--AND   acpPayYear=iSNULL(NULLIF(@acpPayYear,0),@acmYear)   ;

";
            // Names carry the @ prefix here, unlike the other methods; SqlClient binds both forms.
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@acmYear", acmYear),
                new SqlParameter("@acmNo", acmNo),
                new SqlParameter("@acpPayYear", acpPayYear)

             };
            // Runs through MyLibrary.DataBaseExt.SelectQueryData rather than BaseDAO.ExecQuery and
            // returns a DataTable.
            DataTable dt = MyLibrary.DataBaseExt.SelectQueryData(sqlStr, parms);

            // An aggregate without GROUP BY returns exactly one row, so the 0 fallback applies
            // only when no row comes back at all.
            if (dt.Rows.Count > 0)
            {
                // Reads the single cell as text and converts it with ToolsFun.StrFun.atoi.
                return ToolsFun.StrFun.atoi(dt.Rows[0][0].ToString());
            }
            return 0;
        }








        #endregion
    }
}
