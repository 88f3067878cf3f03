/*
 * Builds one large SQL report over the tsb prepay, pay, receipt and offset tables and runs it
 * through the BaseDAO helpers Count and ExecQuery. getSqlStr wraps a WHERE fragment into the
 * shared query. GetGridList pairs that query with getGridWhereSql and getGridParams, which are
 * built from a search dictionary, and returns one page plus a total count. GetItem pairs it with
 * getItemWhereSql and getItemParams to fetch the single row that matches the full key of a
 * tsbReceiptView. The SQL and its parameter list must always use the same placeholder names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ShareTable.Models;

namespace ShareTable.DAO {
    public class tsbReceipt_SelectDAO : BaseDAO {
        public tsbReceipt_SelectDAO() {
        }

        public tsbReceipt_SelectDAO(BaseDAO baseDao)
            : base(baseDao) {
        }

        private string getSqlStr(string sqlWhere) {
            // X stacks three kinds of rows with UNION ALL: kind '1' from approved prepay details
            // with tsbMoney > 0, kind '2' from approved pay details with tsbCash > 0, and kind '3'
            // from approved pay details with tsbPreMoney > 0. Columns a kind does not use are
            // filled with 0, so the equality join to Y on every key column still works. For
            // example, a kind '2' row carries tsbPrePayYear 0 and tsbPrePayNo 0. Y sums tsbReceipt
            // rows and tsbPayOffset rows per key and kind. Offset rows are tagged kind '1' with
            // pay year and number 0, so they can only match prepay rows.
            string sqlStr = @"
-- Declare @tsbYear As smallInt
-- Set @tsbYear = 105
-- Declare @tsbApplyWordNum As varchar(30)
-- Set @tsbApplyWordNum = NULL
-- Declare @codCodeVer As smallInt
-- Set @codCodeVer = NULL
-- Declare @tsbPlanCode As varchar(100)
-- Set @tsbPlanCode = NULL
-- Declare @tsbWorkUnitNo As varchar(30)
-- Set @tsbWorkUnitNo = NULL
-- Declare @tsbWorkUserNo As nvarchar(30)
-- Set @tsbWorkUserNo = NULL
-- Declare @tsbPayeeName As nvarchar(200)
-- Set @tsbPayeeName = NULL
-- Declare @tsbTrustSubsidyName As nvarchar(200)
-- Set @tsbTrustSubsidyName = NULL
-- Declare @tsbKind As varchar(1)
-- Set @tsbKind = '1' -- 繳回種類：1.預撥繳回、2.實支繳回、3.轉正後繳回


SELECT TOP 100 PERCENT 
    A.tsbApplyWordNum, A.tsbLastApplyWordNum,
	X.tsbKind, X.tsbYear, X.tsbApplyNo, X.tsbApplySeq, X.tsbDecideNo, X.tsbDecideSeq,
	X.tsbPrePayYear, X.tsbPrePayNo, X.tsbPayYear, X.tsbPayNo,
	----------------------------------------------
	PC.plnPlanCode,	PC.plnPlanName,
	OC.oulOutlayCode, OC.oulOutlayName,
	A.tsbTrustSubsidyName,
	DD.tsbPayeeNo, DD.tsbPayeeName,
	----------------------------------------------
	X.預撥金額, X.核銷金額,
	Y.繳回金額, Y.沖抵預撥金額, Y.繳回日期,
    
    X.預撥金額 AS PrePayMoney, X.核銷金額 AS PayMoney,
	ISNULL(Y.繳回金額, 0) AS ReceiptMoney,
	ISNULL(Y.沖抵預撥金額, 0) AS tsbPreMoney, 
	Y.繳回日期 AS tsbReceiveDate,
	--ISNULL(X.預撥金額, 0) - ISNULL(Y.繳回金額, 0) - ISNULL(Y.沖抵預撥金額, 0) AS PrePayBalance
    --因為頁面顯示的右邊就是繳回金額，讓使用者自行比對，所以不減掉預撥繳回
	ISNULL(X.預撥金額, 0)  - ISNULL(Y.沖抵預撥金額, 0) AS PrePayBalance

FROM
(
			-------------------------　　預撥繳回 Start　　-------------------------
			SELECT  '1' AS tsbKind, PPD.tsbYear, 
				PPD.tsbApplyNo, PPD.tsbApplySeq, 
				PPD.tsbDecideNo, PPD.tsbDecideSeq,
				----------------------------------------------
				PPD.tsbPrePayYear,
				PPD.tsbPrePayNo,
				0 as tsbPayYear,
				0 as tsbPayNo,
				----------------------------------------------
				PPD.tsbMoney AS 預撥金額,
				0 AS 核銷金額
				----------------------------------------------
			FROM tsbPrePayDtl PPD
				INNER JOIN tsbPrePay PP
					ON PP.tsbYear = PPD.tsbYear
						AND PP.tsbApplyNo = PPD.tsbApplyNo
						AND PP.tsbDecideNo = PPD.tsbDecideNo
						AND PP.tsbPrePayYear = PPD.tsbPrePayYear
						AND PP.tsbPrePayNo = PPD.tsbPrePayNo
			WHERE PP.tsbYear = @tsbYear
				AND PP.tsbPassFlag = '1'   -- 已審核
				AND PPD.tsbMoney > 0
			-------------------------　　預撥繳回  End　　-------------------------
			UNION ALL
			-------------------------　　實支繳回 Start 　-------------------------
			SELECT  '2' AS tsbKind, PD.tsbYear, 
				PD.tsbApplyNo, PD.tsbApplySeq, 
				PD.tsbDecideNo, PD.tsbDecideSeq, 
				----------------------------------------------
				0 as tsbPrePayYear,
				0 as tsbPrePayNo,
				PD.tsbPayYear,
				PD.tsbPayNo,
				----------------------------------------------
				0 AS 預撥金額,
				PD.tsbCash AS 核銷金額
				----------------------------------------------
			FROM tsbPayDtl PD
				INNER JOIN tsbPay P
					ON P.tsbYear = PD.tsbYear 
						AND P.tsbApplyNo = PD.tsbApplyNo 
						AND P.tsbDecideNo = PD.tsbDecideNo 
						AND P.tsbPayYear = PD.tsbPayYear 
						AND P.tsbPayNo = PD.tsbPayNo
			WHERE PD.tsbYear = @tsbYear
				AND P.tsbPassFlag = '1'   -- 已審核
				AND PD.tsbCash > 0 --付現為0表示都沖預撥，不顯示
			-------------------------　　實支繳回  End  　-------------------------
			UNION ALL
			-------------------------　　轉正繳回 Start 　-------------------------
			SELECT  '3' AS tsbKind, PD.tsbYear, 
				PD.tsbApplyNo, PD.tsbApplySeq, 
				PD.tsbDecideNo, PD.tsbDecideSeq, 
				----------------------------------------------
				0 as tsbPrePayYear,
				0 as tsbPrePayNo,
				PD.tsbPayYear,
				PD.tsbPayNo,
				----------------------------------------------
				0 AS 預撥金額,
				PD.tsbPreMoney AS 核銷金額 --沖預撥
				----------------------------------------------
			FROM tsbPayDtl PD
				INNER JOIN tsbPay P
					ON P.tsbYear = PD.tsbYear 
						AND P.tsbApplyNo = PD.tsbApplyNo 
						AND P.tsbDecideNo = PD.tsbDecideNo 
						AND P.tsbPayYear = PD.tsbPayYear 
						AND P.tsbPayNo = PD.tsbPayNo
			WHERE PD.tsbYear = @tsbYear
				AND P.tsbPassFlag = '1'   -- 已審核
				AND PD.tsbPreMoney > 0
			-------------------------　　轉正繳回  End  　-------------------------
) X
LEFT JOIN 
(
		SELECT 
			A.tsbYear, A.tsbApplyNo, A.tsbApplySeq, A.tsbDecideNo, A.tsbDecideSeq,
			A.tsbPrePayYear, A.tsbPrePayNo, A.tsbPayYear, A.tsbPayNo, A.tsbKind, 
			----------------------------------------------
			SUM(A.繳回金額) AS 繳回金額,
			SUM(A.沖抵預撥金額) AS 沖抵預撥金額,
			----------------------------------------------
			MAX(A.繳回日期) AS 繳回日期
		FROM
		(
			-------------------------　　繳回 Start　　-------------------------
			SELECT  R.tsbKind, R.tsbYear, 
					R.tsbApplyNo, R.tsbApplySeq, 
					R.tsbDecideNo, R.tsbDecideSeq,
					----------------------------------------------
					R.tsbPrePayYear, R.tsbPrePayNo,
					R.tsbPayYear, R.tsbPayNo,
					R.tsbReceiveSeq,
					----------------------------------------------
					ISNULL(R.tsbReceiveMoney, 0) AS 繳回金額,
					0 AS 沖抵預撥金額,
					----------------------------------------------
					R.tsbReceiveDate AS 繳回日期
			FROM tsbReceipt R
			-------------------------　　繳回 Start　　-------------------------
			UNION ALL
			-------------------------　　預撥沖銷 Start　　-------------------------
			SELECT  '1' AS tsbKind, PO.tsbYear, 
					PO.tsbApplyNo, PO.tsbApplySeq, 
					PO.tsbDecideNo, PO.tsbDecideSeq,
					----------------------------------------------
					PO.tsbPrePayYear, PO.tsbPrePayNo,
					0 AS tsbPayYear, 0 AS tsbPayNo,
					0 AS tsbReceiveSeq,
					----------------------------------------------
					0 AS 預撥繳回金額,
					PO.tsbPreMoney AS 沖抵預撥金額,
					----------------------------------------------
					NULL AS 繳回日期
			FROM tsbPayOffset PO
			-------------------------　　預撥沖銷 End　　-------------------------
	) A
	GROUP BY A.tsbYear, A.tsbApplyNo, A.tsbApplySeq, A.tsbDecideNo, A.tsbDecideSeq,
		 A.tsbPrePayYear, A.tsbPrePayNo, A.tsbPayYear, A.tsbPayNo, A.tsbKind
) Y
ON X.tsbYear = Y.tsbYear 
	AND X.tsbApplyNo = Y.tsbApplyNo AND X.tsbApplySeq = Y.tsbApplySeq
	AND X.tsbDecideNo = Y.tsbDecideNo AND X.tsbDecideSeq = Y.tsbDecideSeq
	AND X.tsbPrePayYear = Y.tsbPrePayYear AND X.tsbPrePayNo = Y.tsbPrePayNo
	AND X.tsbPayYear = Y.tsbPayYear AND X.tsbPayNo = Y.tsbPayNo
	AND X.tsbKind = Y.tsbKind
INNER JOIN tsbApply A
	ON A.tsbYear = X.tsbYear AND A.tsbApplyNo = X.tsbApplyNo
INNER JOIN tsbDecide D
	ON D.tsbYear = X.tsbYear AND D.tsbPassFlag = '1'
		AND D.tsbApplyNo = X.tsbApplyNo AND D.tsbDecideNo = X.tsbDecideNo
INNER JOIN tsbDecideDtl DD
	ON DD.tsbYear = X.tsbYear 
		AND DD.tsbApplyNo = X.tsbApplyNo AND DD.tsbApplySeq = X.tsbApplySeq
		AND DD.tsbDecideNo = X.tsbDecideNo AND DD.tsbDecideSeq = X.tsbDecideSeq
LEFT JOIN codPlanCode PC
	ON PC.codCodeVer = DD.tsbOutlayYear AND PC.plnPlanCode = DD.tsbPlanCode
LEFT JOIN codOutlayCode OC
	ON OC.codCodeVer = DD.tsbOutlayYear AND OC.oulOutlayCode = DD.tsbOutlayCode
WHERE {0}
ORDER BY X.tsbKind, X.tsbYear, X.tsbApplyNo, X.tsbApplySeq, X.tsbDecideNo, X.tsbDecideSeq,
	 X.tsbPrePayYear, X.tsbPrePayNo, X.tsbPayYear, X.tsbPayNo

";

            // The WHERE fragment replaces {0} through string.Format, so any literal brace added to
            // the SQL text must be doubled as {{ or }}, or Format throws.
            return string.Format(sqlStr, sqlWhere);
        }

        private string getGridWhereSql() {
            string whereStr = @"
    X.tsbKind = @tsbKind
	AND (@tsbApplyWordNum IS NULL OR A.tsbApplyWordNum = @tsbApplyWordNum)
	AND (@tsbWorkUnitNo IS NULL OR A.tsbWorkUnitNo LIKE '%' + @tsbWorkUnitNo + '%')
	AND (@tsbWorkUserNo IS NULL OR A.tsbWorkUserNo LIKE '%' + @tsbWorkUserNo + '%')
	--AND (@codCodeVer IS NULL OR DD.tsbOutlayYear = @codCodeVer)
	AND (@tsbPlanCode IS NULL OR DD.tsbPlanCode LIKE @tsbPlanCode + '%')
	AND (@tsbPayeeName IS NULL OR DD.tsbPayeeName LIKE '%' + @tsbPayeeName + '%')
	AND (@tsbTrustSubsidyName IS NULL OR A.tsbTrustSubsidyName LIKE '%' + @tsbTrustSubsidyName + '%')
	--tsbKind='1' 預撥繳回：只要有預撥繳回的資料都要顯示，但預撥金額-沖預為0的不顯示
    --tsbKind='2, 3' 在中間select時就已經先處理過了
	AND CASE @tsbKind 
		WHEN '1' THEN ISNULL(X.預撥金額, 0)  - ISNULL(Y.沖抵預撥金額, 0)
        ELSE 1
		END > 0

";
            return whereStr;
        }

        /// <summary>
        /// Matches every key column of X. Callers must pass 0 for the prepay or pay columns their
        /// kind does not use, because X stores 0 there.
        /// </summary>
        private string getItemWhereSql() {
            string whereStr = @"
    X.tsbKind = @tsbKind
	AND X.tsbYear = @tsbYear AND X.tsbApplyNo = @tsbApplyNo AND X.tsbApplySeq = @tsbApplySeq
	AND X.tsbDecideNo = @tsbDecideNo AND X.tsbDecideSeq = @tsbDecideSeq
	AND X.tsbPrePayYear = @tsbPrePayYear 
	AND X.tsbPrePayNo = @tsbPrePayNo AND X.tsbPayYear = @tsbPayYear AND X.tsbPayNo = @tsbPayNo
";
            return whereStr;
        }

        /// <summary>
        /// searchDic must hold all eight keys read below. The indexer throws KeyNotFoundException
        /// for any key that is absent, even when the filter is meant to be empty.
        /// </summary>
        private List<SqlParameter> getGridParams(Dictionary<string, string> searchDic) {
            List<SqlParameter> paraList = new List<SqlParameter>() {
                new SqlParameter("@tsbYear", DBConver.ToShort(searchDic["tsbYear"])),
                new SqlParameter("@tsbKind", searchDic["tsbKind"]),
            };
            string tmpStr = "";

            tmpStr = searchDic["tsbApplyWordNum"];
            // A null, empty or whitespace value becomes DBNull, so the matching "IS NULL OR" test
            // in getGridWhereSql skips that filter. The (object) cast lets both branches of the
            // conditional share one type.
            paraList.Add(new SqlParameter("@tsbApplyWordNum", String.IsNullOrWhiteSpace(tmpStr) ? DBNull.Value : (object)tmpStr));

            tmpStr = searchDic["tsbWorkUnitNo"];
            paraList.Add(new SqlParameter("@tsbWorkUnitNo", String.IsNullOrWhiteSpace(tmpStr) ? DBNull.Value : (object)tmpStr));

            tmpStr = searchDic["tsbWorkUserNo"];
            paraList.Add(new SqlParameter("@tsbWorkUserNo", String.IsNullOrWhiteSpace(tmpStr) ? DBNull.Value : (object)tmpStr));

            tmpStr = searchDic["tsbPlanCode"];
            paraList.Add(new SqlParameter("@tsbPlanCode", String.IsNullOrWhiteSpace(tmpStr) ? DBNull.Value : (object)tmpStr));

            tmpStr = searchDic["tsbTrustSubsidyName"];
            paraList.Add(new SqlParameter("@tsbTrustSubsidyName", String.IsNullOrWhiteSpace(tmpStr) ? DBNull.Value : (object)tmpStr));

            tmpStr = searchDic["tsbPayeeName"];
            paraList.Add(new SqlParameter("@tsbPayeeName", String.IsNullOrWhiteSpace(tmpStr) ? DBNull.Value : (object)tmpStr));

            return paraList;
        }

        private List<SqlParameter> getItemParams(tsbReceiptDAO.tsbReceiptView receiptView) {
            List<SqlParameter> paraList = new List<SqlParameter>() {
                new SqlParameter("@tsbYear", receiptView.tsbYear),
                new SqlParameter("@tsbKind", receiptView.tsbKind),
							};
            paraList.Add(new SqlParameter("@tsbApplyNo", receiptView.tsbApplyNo));
            paraList.Add(new SqlParameter("@tsbApplySeq", receiptView.tsbApplySeq));
            paraList.Add(new SqlParameter("@tsbDecideNo", receiptView.tsbDecideNo));
            paraList.Add(new SqlParameter("@tsbDecideSeq", receiptView.tsbDecideSeq));
            paraList.Add(new SqlParameter("@tsbPrePayYear", receiptView.tsbPrePayYear));
            paraList.Add(new SqlParameter("@tsbPrePayNo", receiptView.tsbPrePayNo));
            paraList.Add(new SqlParameter("@tsbPayYear", receiptView.tsbPayYear));
            paraList.Add(new SqlParameter("@tsbPayNo", receiptView.tsbPayNo));
            return paraList;
        }

        /// <summary>
        /// Counts and fetches with the same SQL text and freshly built parameter lists, so
        /// totalCount uses the same filters as the returned rows. The page index is zero-based:
        /// index 2 with size 20 skips 40 rows and returns rows 41 to 60 of the ordered result. The
        /// query's ORDER BY keeps pages stable between calls.
        /// </summary>
        public List<ReceiptGridModel> GetGridList(Dictionary<string, string> searchDic, int pPageIndex, int pPageSize, out int totalCount) {

            totalCount = Count(getSqlStr(getGridWhereSql()), getGridParams(searchDic).ToArray());
            List<ReceiptGridModel> list = ExecQuery<ReceiptGridModel>(getSqlStr(getGridWhereSql()), getGridParams(searchDic).ToArray()).Skip(pPageIndex * pPageSize).Take(pPageSize).ToList();
            return list;
        }

        /// <summary>
        /// Returns the first matching row, or the default value of ReceiptGridModel when the key
        /// matches nothing.
        /// </summary>
        public ReceiptGridModel GetItem(tsbReceiptDAO.tsbReceiptView receiptView) {
            return ExecQuery<ReceiptGridModel>(getSqlStr(getItemWhereSql()), getItemParams(receiptView).ToArray()).FirstOrDefault();

        }



    }


}
