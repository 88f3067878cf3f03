/*
 * Lists one year's subsidy money records (prepayments, payments, estimates and the returns of
 * each) joined to their apply and decide rows, and fills in their exchange number and dates from a
 * yearly accounting table. get_List runs the SQL from getSQL once, with @tsbYear as its only
 * parameter, and maps the rows to ExchInputView. It then filters, sorts, counts and pages them in
 * memory, so every filter works on the whole year's result. UpdateExchNo checks its two inputs,
 * pastes them into the T-SQL batch from getProcSQL by text replacement, and runs the batch. A row
 * it fills with a positive number reads as ExchStatus '1' in later get_List calls, and the two
 * methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using MyLibrary;
using System.Data;
using System.Data.SqlClient;

namespace ShareTable.DAO
{
    /// <summary>
    /// Marks the class for data-source controls such as ObjectDataSource, which look for the method
    /// flagged as Select below, here get_List.
    /// </summary>
    [DataObject(true)]
    public class ExchInputDAO : BaseDAO
    {
        /// <summary>
        /// One row of the list query. Every property has a column of the same name in getSQL's
        /// outer select; the 日期 column there has no matching property.
        /// </summary>
        [Serializable]
        public class ExchInputView
        {
            public int tsbYear { get; set; }                  //業務年度

            /// <summary>
            /// tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo and tsbDecideSeq are the five columns
            /// on which getSQL joins its apply/decide half to its money half.
            /// </summary>
            public int tsbApplyNo { get; set; }               //公文文號
            public int tsbApplySeq { get; set; }              //公文項次(相同公文號碼)
            /// <summary>
            /// Searched together with tsbLastApplyWordNum by substring, and used as the second sort
            /// key, descending as text, so "9" sorts ahead of "10".
            /// </summary>
            public string tsbApplyWordNum { get; set; }       //本次公文文號

            public string tsbLastApplyWordNum { get; set; }   //前次公文文號

            /// <summary>
            /// Together with tsbDecideSeq, this identifies the decide detail that each money row
            /// hangs on.
            /// </summary>
            public int tsbDecideNo { get; set; }              //補助序號
            public int tsbDecideSeq { get; set; }             //補助項次(相同補助號碼)

            /// <summary>
            /// The prepayment or payment year of the row; getSQL sets it to 0 for estimates and
            /// estimate returns.
            /// </summary>
            public int ViewYear { get; set; }                 //檢視年度

            /// <summary>
            /// The prepayment, payment or estimate number that the row belongs to; for return rows
            /// it is the number of the record being returned.
            /// </summary>
            public int ViewNo { get; set; }                   //檢視號

            /// <summary>
            /// 0 for prepayment, payment and estimate rows, the receipt's own sequence for
            /// prepayment and payment returns, and always 1 for estimate returns.
            /// </summary>
            public int tsbReceiveSeq { get; set; }            //繳回次號

            /// <summary>
            /// Computed in SQL as '1' when tsbExchNo, with NULL read as 0, is greater than 0, else
            /// '0'; the filter compares this string exactly.
            /// </summary>
            public string ExchStatus { get; set; }            //轉正狀態 0:未轉正,1:已轉正
            /// <summary>
            /// One of the six literal labels in getSQL's union branches. The filter needs the exact
            /// label, and it is the first sort key.
            /// </summary>
            public string ExchType { get; set; }              //轉正類型

            /// <summary>
            /// Comes from a LEFT OUTER JOIN on codPlanCode, so it is null when no plan code row
            /// matches.
            /// </summary>
            public string plnPlanCode { get; set; }           //計畫代碼
            /// <summary>
            /// Built in SQL as '[' + code + '] ' + name, for example "[A01] name". With SQL
            /// Server's default null handling it is null when the plan code row is missing.
            /// </summary>
            public string tsbPlanName { get; set; }           //計畫名稱
            /// <summary>
            /// Taken from tsbApply, so every money row under the same apply carries the same value.
            /// </summary>
            public string tsbTrustSubsidyName { get; set; }   //受補助單位

            /// <summary>
            /// Display text built in SQL from a literal label and the record numbers. Prepayment
            /// returns put '&lt;br/&gt;' between the two parts; the other return types use '-'.
            /// </summary>
            public string 檢視碼 { get; set; }                //檢視碼

            /// <summary>
            /// Record number, '-', then receive sequence. For example, prepayment 12 gives "12-0",
            /// and its second return gives "12-2"; estimate returns always end in "-1". It is
            /// matched exactly by the filter and is the third sort key.
            /// </summary>
            public string ViewCode { get; set; }        //檢視號

            /// <summary>
            /// Comes from a LEFT OUTER JOIN on tsbPayee and may be null; the filter reads null as
            /// empty.
            /// </summary>
            public string tsbPayeeName { get; set; }    //受款人姓名

            /// <summary>
            /// Already converted to INT in SQL, so it holds whole amounts only. It is the prepay
            /// money, the cash paid, the estimate money or the returned money, depending on
            /// ExchType.
            /// </summary>
            public decimal? tsbMoney { get; set; }            //金額

            /// <summary>
            /// Together with FK_DetailNo, the pair that UpdateExchNo matches against
            /// F_AbatedMainNo/F_AbatedDetailNo. For estimate returns this column carries PK_MainNo,
            /// because a union takes its column names from its first branch.
            /// </summary>
            public int FK_VisaNo { get; set; }          //FK
            /// <summary>
            /// For estimate returns this column carries PK_DetailNo.
            /// </summary>
            public int FK_DetailNo { get; set; }        //FK

            /// <summary>
            /// Built in SQL as FK_VisaNo + '-' + FK_DetailNo, for example 5001 and 3 give "5001-3";
            /// with the default null handling it is null if either part is null.
            /// </summary>
            public string FK_ViewNo { get; set; }  //來源明細主表編號

            /// <summary>
            /// Text. UpdateExchNo writes the accounting pass number into it as varchar. For
            /// estimate returns it holds tran_F_MarkCode instead.
            /// </summary>
            public string tsbExchNo { get; set; }      //轉正號

            /// <summary>
            /// Filled by UpdateExchNo from a char(10) accounting value through convert(datetime);
            /// for estimate returns it comes from tran_F_MarkDate.
            /// </summary>
            public DateTime? tsbExchMakeDate { get; set; }    //製票日

            /// <summary>
            /// Filled the same way from the pass date; for estimate returns it comes from
            /// tran_F_PassDate.
            /// </summary>
            public DateTime? tsbExchPassDate { get; set; }    //轉正日
        }

        /// <summary>
        /// Returns one page of a year's rows and the count before paging. The database is queried
        /// once per call, and all filtering and sorting happens in memory. When SearchValue is not
        /// null, it must hold every key read below, even with an empty value; otherwise the indexer
        /// throws. pPageIndex is zero-based: index 2 with size 10 skips 20 rows and returns rows 21
        /// to 30.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public IEnumerable<ExchInputView> get_List(Dictionary<string, string> SearchValue, int pPageIndex, int pPageSize, out int totalCount)
        {
            String strSQL;
            // The array always has exactly one slot. When no year is given, @tsbYear is NULL and
            // the year's list is empty.
            SqlParameter[] pSqlParameters = new SqlParameter[1] { new SqlParameter("@tsbYear", DBNull.Value) };

            //主SQL
            strSQL = getSQL();

            //匯拔年度
            if (SearchValue != null)
            {
                // An empty year leaves @tsbYear as NULL, which matches no rows, so every filter
                // below then runs on an empty list.
                if (!(String.IsNullOrEmpty(SearchValue["tsbYear"])))
                {
                    // Int16 matches the smallint year in the SQL. "105" becomes 105; a non-numeric
                    // string throws FormatException, and anything above 32767 throws
                    // OverflowException.
                    var tmpTsbYear = Convert.ToInt16(SearchValue["tsbYear"]);
                    pSqlParameters[0] = new SqlParameter("@tsbYear", tmpTsbYear);
                }
            }
            //執行DataBaseExt欄位非常好用...
            var dr = DataBaseExt.SelectQueryData(strSQL, pSqlParameters);

            // The rows are loaded into a list first, so every Where below runs in C#. String
            // matches there are ordinal and case-sensitive, not collation-based as in SQL.
            var query = shareFunction01.DataToEntity.ToList<ExchInputView>(dr).AsEnumerable();

            //搜尋
            if (SearchValue != null)
            {
                {
                    // Each filter sits in its own block, so every lambda captures its own
                    // tmpValue; a shared variable would leave all the lambdas seeing the last
                    // value read.
                    var tmpValue = SearchValue["tsbApplyWordNum"];
                    // Null word numbers count as empty, so a row matches when either the current
                    // or the previous number contains the text; for example "123" matches a number
                    // containing "1234".
                    if (!String.IsNullOrEmpty(tmpValue))
                        query = query.Where(x => (x.tsbApplyWordNum ?? "").Contains(tmpValue) || (x.tsbLastApplyWordNum ?? "").Contains(tmpValue));
                }
                {
                    var tmpValue = SearchValue["ExchType"];
                    // ExchType must equal the label exactly, for example the whole literal used in
                    // getSQL, not part of it.
                    if (!String.IsNullOrEmpty(tmpValue))
                        query = query.Where(x => x.ExchType == tmpValue);
                }
                {
                    var tmpValue = SearchValue["ExchStatus"];
                    // Expects "0" or "1", the only values the SQL produces.
                    if (!String.IsNullOrEmpty(tmpValue))
                        query = query.Where(x => x.ExchStatus == tmpValue);
                }
                {
                    var tmpValue = SearchValue["tsbExchNo"];
                    // Exact match with no trimming; a null tsbExchNo matches nothing, because an
                    // empty search value skips this filter.
                    if (!String.IsNullOrEmpty(tmpValue))
                        query = query.Where(x => (x.tsbExchNo ?? "") == tmpValue);
                }
                {
                    var tmpValue = SearchValue["tsbPayeeName"];
                    // Substring match; rows with no payee never match a non-empty value.
                    if (!String.IsNullOrEmpty(tmpValue))
                        query = query.Where(x => (x.tsbPayeeName ?? "").Contains(tmpValue));
                }
                {
                    var tmpValue = SearchValue["ViewCode"];
                    // Exact match on the built code, so "12" finds nothing and "12-0" is needed.
                    if (!String.IsNullOrEmpty(tmpValue))
                        query = query.Where(x => (x.ViewCode ?? "") == tmpValue);
                }
            }

            //Sort
            query = query.OrderBy(x => x.ExchType).ThenByDescending(x => x.tsbApplyWordNum).ThenBy(x => x.ViewCode);

            // Counts after filtering but before paging, so the caller can work out the page count;
            // this enumerates the whole filtered and sorted chain once.
            totalCount = query.Count();
            // Skip treats a negative count as 0, and a page size of 0 or less returns an empty
            // page while totalCount stays correct.
            query = query.Skip(pPageIndex * pPageSize).Take(pPageSize);

            // The result is deferred: each enumeration reruns the filters, the sort and the paging
            // over the in-memory list, but does not query the database again.
            return query;
        }

        /// <summary>
        /// 實作轉正號更新
        /// </summary>
        public void UpdateExchNo(string tmpYear, string tmpTxtAccDBName)
        {
            String strSQL;

            int tmpYearValue;
            // A year that is not an integer makes the method return without running anything and
            // without reporting why.
            if (!int.TryParse(tmpYear, out tmpYearValue))
                return;
            // The name is pasted into the batch as text, so only letters, digits, '_', '.', '['
            // and ']' are let through, as in "Acc_01" or "[Acc_01]". Null or any other character
            // returns silently.
            if (tmpTxtAccDBName == null || !Regex.IsMatch(tmpTxtAccDBName, @"^[A-Za-z0-9_.\[\]]+$"))
                return;

            //主SQL
            strSQL = getProcSQL();

            // Replace changes every occurrence, so all three passes read from the same accounting
            // database.
            strSQL = strSQL.Replace("{@Acc_01}", tmpTxtAccDBName);
            // The year fills both the WHERE clauses and the table name, so "105" makes each pass
            // read y105_AccExch. The invariant culture keeps the digits plain.
            strSQL = strSQL.Replace("{@tmpYear}", tmpYearValue.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // The batch only updates rows; the select helper is used just to run it, and its
            // return value is ignored.
            DataBaseExt.SelectQueryData(strSQL, new SqlParameter[0]);
        }

        //取得更新轉正號碼的procedure
        private string getProcSQL()
        {
            // There are three passes of the same shape, over prepayments, actual payments and
            // estimates. Each pass picks only rows of the year that have a FK_VisaNo and no
            // tsbExchNo yet, so running it again touches only rows still unfilled. For each row,
            // one accounting record matched on F_AbatedMainNo/F_AbatedDetailNo with
            // F_AbatedVouKind=1 and F_VouKind=3 supplies the pass number and the make and pass
            // dates; the four @F_ variables are set to NULL first, so a row with no match stays
            // unfilled. The update is keyed on FK_VisaNo and FK_DetailNo alone, not on the year.
            // The payment pass keeps only tsbCash > 0, the same rule the list query uses.
            String sqlproc = @"
--預撥--------------------------
DECLARE 
@tsbYear_Pre smallint,
@tsbApplyNo_Pre int,
@tsbApplySeq_Pre int,
@tsbDecideNo_Pre int,
@tsbDecideSeq_Pre smallint,
@tsbPrePayYear_Pre smallint,
@tsbPrePayNo_Pre smallint,
@FK_VisaNo_Pre int,
@FK_DetailNo_Pre int,
@F_MakeDate_Pre char(10), 
@F_MakeNo_Pre int, 
@F_PassDate_Pre char(10), 
@F_PassNo_Pre int
-- 取得資料
DECLARE Contain_cursor1 CURSOR FOR

--預撥Start-----------
SELECT  tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, 
		tsbPrePayYear, tsbPrePayNo, FK_VisaNo,  FK_DetailNo
FROM    tsbPrePayDtl
WHERE   (tsbYear = {@tmpYear}) 
AND (FK_VisaNo IS NOT NULL) 
AND (LEN(FK_VisaNo) > 0) 
AND (tsbExchNo IS NULL)
--預撥End-----------
OPEN Contain_cursor1
FETCH NEXT FROM Contain_cursor1 INTO 
	@tsbYear_Pre ,@tsbApplyNo_Pre ,@tsbApplySeq_Pre ,@tsbDecideNo_Pre ,@tsbDecideSeq_Pre ,
	@tsbDecideSeq_Pre ,@tsbPrePayNo_Pre ,@FK_VisaNo_Pre ,@FK_DetailNo_Pre 
										
WHILE @@FETCH_STATUS = 0
BEGIN
	print '@@FETCH_STATUS='+convert(varchar,@@FETCH_STATUS)

	select @F_MakeDate_Pre=NULL, @F_MakeNo_Pre=NULL, @F_PassDate_Pre=NULL, @F_PassNo_Pre=NULL
	select top 1 
	@F_MakeDate_Pre=F_MakeDate, @F_MakeNo_Pre=F_MakeNo, @F_PassDate_Pre=F_PassDate, @F_PassNo_Pre=F_PassNo 
	from {@Acc_01}.dbo.y{@tmpYear}_AccExch
	where F_AbatedMainNo=@FK_VisaNo_Pre
	and F_AbatedDetailNo=@FK_DetailNo_Pre
	and F_AbatedVouKind=1
	and F_VouKind=3

	update tsbPrePayDtl
	set tsbExchNo=convert(varchar,@F_PassNo_Pre),
	    tsbExchMakeDate=convert(datetime,@F_MakeDate_Pre),
		tsbExchPassDate=convert(datetime,@F_PassDate_Pre)
	where FK_VisaNo=@FK_VisaNo_Pre and FK_DetailNo=@FK_DetailNo_Pre

	FETCH NEXT FROM Contain_cursor1 INTO 
		@tsbYear_Pre ,@tsbApplyNo_Pre ,@tsbApplySeq_Pre ,@tsbDecideNo_Pre ,@tsbDecideSeq_Pre ,
		@tsbDecideSeq_Pre ,@tsbPrePayNo_Pre ,@FK_VisaNo_Pre ,@FK_DetailNo_Pre

END
CLOSE Contain_cursor1
DEALLOCATE Contain_cursor1
----------------------------------------------


--核銷--------------------------
DECLARE 
@tsbYear_Pay smallint,
@tsbApplyNo_Pay int,
@tsbApplySeq_Pay int,
@tsbDecideNo_Pay int,
@tsbDecideSeq_Pay smallint,
@tsbPrePayYear_Pay smallint,
@tsbPrePayNo_Pay smallint,
@FK_VisaNo_Pay int,
@FK_DetailNo_Pay int,
@F_MakeDate_Pay char(10), 
@F_MakeNo_Pay int, 
@F_PassDate_Pay char(10), 
@F_PassNo_Pay int
-- 取得資料
DECLARE Contain_cursor2 CURSOR FOR

--核銷(實支)Start-----------
SELECT  tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, 
		tsbPayYear, tsbPayNo, FK_VisaNo, FK_DetailNo
FROM    tsbPayDtl
WHERE   (tsbYear = {@tmpYear}) 
AND (FK_VisaNo IS NOT NULL) 
AND (LEN(FK_VisaNo) > 0) 
AND (tsbCash > 0) 
AND (tsbExchNo IS NULL)
--核銷(實支)End-----------
OPEN Contain_cursor2
FETCH NEXT FROM Contain_cursor2 INTO 
	@tsbYear_Pay ,@tsbApplyNo_Pay ,@tsbApplySeq_Pay ,@tsbDecideNo_Pay ,@tsbDecideSeq_Pay ,
	@tsbDecideSeq_Pay ,@tsbPrePayNo_Pay ,@FK_VisaNo_Pay ,@FK_DetailNo_Pay 
										
WHILE @@FETCH_STATUS = 0
BEGIN
	print '@@FETCH_STATUS='+convert(varchar,@@FETCH_STATUS)

	select @F_MakeDate_Pay=NULL, @F_MakeNo_Pay=NULL, @F_PassDate_Pay=NULL, @F_PassNo_Pay=NULL
	select top 1 
	@F_MakeDate_Pay=F_MakeDate, @F_MakeNo_Pay=F_MakeNo, @F_PassDate_Pay=F_PassDate, @F_PassNo_Pay=F_PassNo 
	from {@Acc_01}.dbo.y{@tmpYear}_AccExch
	where F_AbatedMainNo=@FK_VisaNo_Pay
	and F_AbatedDetailNo=@FK_DetailNo_Pay
	and F_AbatedVouKind=1
	and F_VouKind=3

	update tsbPayDtl
	set tsbExchNo=convert(varchar,@F_PassNo_Pay),
	    tsbExchMakeDate=convert(datetime,@F_MakeDate_Pay),
		tsbExchPassDate=convert(datetime,@F_PassDate_Pay)
	where FK_VisaNo=@FK_VisaNo_Pay and FK_DetailNo=@FK_DetailNo_Pay

	FETCH NEXT FROM Contain_cursor2 INTO 
		@tsbYear_Pay ,@tsbApplyNo_Pay ,@tsbApplySeq_Pay ,@tsbDecideNo_Pay ,@tsbDecideSeq_Pay ,
		@tsbDecideSeq_Pay ,@tsbPrePayNo_Pay ,@FK_VisaNo_Pay ,@FK_DetailNo_Pay

END
CLOSE Contain_cursor2
DEALLOCATE Contain_cursor2
----------------------------------------------

--估列--------------------------
DECLARE 
@tsbYear_Est smallint,
@tsbApplyNo_Est int,
@tsbApplySeq_Est int,
@tsbDecideNo_Est int,
@tsbDecideSeq_Est smallint,
@tsbPrePayYear_Est smallint,
@tsbPrePayNo_Est smallint,
@FK_VisaNo_Est int,
@FK_DetailNo_Est int,
@F_MakeDate_Est char(10), 
@F_MakeNo_Est int, 
@F_PassDate_Est char(10), 
@F_PassNo_Est int
-- 取得資料
DECLARE Contain_cursor3 CURSOR FOR

--估列Start-----------
SELECT  tsbYear, tsbApplyNo, tsbApplySeq, tsbDecideNo, tsbDecideSeq, 
		0 AS tsbEstimateYear, tsbEstimateNo, FK_VisaNo, FK_DetailNo
FROM    tsbEstimate
WHERE   (tsbYear = {@tmpYear}) 
AND (FK_VisaNo IS NOT NULL) 
AND (LEN(FK_VisaNo) > 0) 
AND (tsbExchNo IS NULL)
--估列End-----------
OPEN Contain_cursor3
FETCH NEXT FROM Contain_cursor3 INTO 
	@tsbYear_Est ,@tsbApplyNo_Est ,@tsbApplySeq_Est ,@tsbDecideNo_Est ,@tsbDecideSeq_Est ,
	@tsbDecideSeq_Est ,@tsbPrePayNo_Est ,@FK_VisaNo_Est ,@FK_DetailNo_Est 
										
WHILE @@FETCH_STATUS = 0
BEGIN
	print '@@FETCH_STATUS='+convert(varchar,@@FETCH_STATUS)

	select @F_MakeDate_Est=NULL, @F_MakeNo_Est=NULL, @F_PassDate_Est=NULL, @F_PassNo_Est=NULL
	select top 1 
	@F_MakeDate_Est=F_MakeDate, @F_MakeNo_Est=F_MakeNo, @F_PassDate_Est=F_PassDate, @F_PassNo_Est=F_PassNo 
	from {@Acc_01}.dbo.y{@tmpYear}_AccExch
	where F_AbatedMainNo=@FK_VisaNo_Est
	and F_AbatedDetailNo=@FK_DetailNo_Est
	and F_AbatedVouKind=1
	and F_VouKind=3

	update tsbEstimate
	set tsbExchNo=convert(varchar,@F_PassNo_Est),
	    tsbExchMakeDate=convert(datetime,@F_MakeDate_Est),
		tsbExchPassDate=convert(datetime,@F_PassDate_Est)
	where FK_VisaNo=@FK_VisaNo_Est and FK_DetailNo=@FK_DetailNo_Est

	FETCH NEXT FROM Contain_cursor3 INTO 
		@tsbYear_Est ,@tsbApplyNo_Est ,@tsbApplySeq_Est ,@tsbDecideNo_Est ,@tsbDecideSeq_Est ,
		@tsbDecideSeq_Est ,@tsbPrePayNo_Est ,@FK_VisaNo_Est ,@FK_DetailNo_Est

END
CLOSE Contain_cursor3
DEALLOCATE Contain_cursor3
----------------------------------------------
";
            // The batch takes no SQL parameters; {@Acc_01} and {@tmpYear} are text placeholders
            // that UpdateExchNo replaces before running it.
            return sqlproc;
        }

        //取得主要SQL
        private String getSQL()
        {
            // Half A holds the year's decide details where the outlay year equals the budget year,
            // joined to their apply rows. The plan code falls back from the apply detail's outlay
            // year and code to the apply's budget year and code. Half B is a UNION ALL of six
            // money sources. Prepayments and payments need a header with tsbPassFlag '1', payments
            // also need tsbCash > 0, estimates need their own tsbPassFlag '1', and receipts need a
            // positive prepay or pay year and number. The inner join drops any money row without a
            // matching decide detail.
            String sql = @"
--Declare @tsbYear As SmallInt
--Set @tsbYear = 105

select B.ExchType,	B.日期,
	A.tsbApplyWordNum,
	A.tsbLastApplyWordNum,
	B.FK_ViewNo,
	B.FK_VisaNo,
	B.FK_DetailNo,
	B.檢視碼,
	B.ViewCode,
	A.plnPlanCode,
	A.tsbPlanName,
	A.tsbTrustSubsidyName,
	A.tsbPayeeName,
	B.tsbMoney,
	B.tsbExchNo,
	B.ExchStatus,
	B.tsbExchMakeDate,
	B.tsbExchPassDate,
	A.tsbYear,
	A.tsbApplyNo,
	A.tsbDecideNo,
	A.tsbApplySeq,
	A.tsbDecideSeq,
	B.ViewYear,
	B.ViewNo,
	B.tsbReceiveSeq
from
(
	SELECT  tsbApply.tsbApplyWordNum, tsbApply.tsbLastApplyWordNum, 
			codPlanCode.plnPlanCode, 
			'[' + codPlanCode.plnPlanCode + '] ' + codPlanCode.plnPlanName AS tsbPlanName, 
			tsbApply.tsbTrustSubsidyName, tsbPayee.tsbPayeeName, 
			tsbDecideDtl.tsbYear, tsbDecideDtl.tsbApplyNo, tsbDecideDtl.tsbDecideNo, 
			tsbDecideDtl.tsbApplySeq, tsbDecideDtl.tsbDecideSeq
	FROM    tsbApplyDtl INNER JOIN
			tsbApply ON tsbApplyDtl.tsbYear = tsbApply.tsbYear AND 
			tsbApplyDtl.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
			tsbDecide INNER JOIN
			tsbDecideDtl ON tsbDecide.tsbYear = tsbDecideDtl.tsbYear AND 
			tsbDecide.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
			tsbDecide.tsbDecideNo = tsbDecideDtl.tsbDecideNo INNER JOIN
			codOutlayCode ON tsbDecideDtl.tsbOutlayYear = codOutlayCode.codCodeVer AND 
			tsbDecideDtl.tsbOutlayCode = codOutlayCode.oulOutlayCode ON 
			tsbApplyDtl.tsbYear = tsbDecideDtl.tsbYear AND tsbApplyDtl.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
			tsbApplyDtl.tsbApplySeq = tsbDecideDtl.tsbApplySeq LEFT OUTER JOIN
			codPlanCode ON codPlanCode.codCodeVer = ISNULL(tsbApplyDtl.tsbOutlayYear, tsbApply.tsbBgtYear) 
			AND codPlanCode.plnPlanCode = ISNULL(tsbApplyDtl.tsbPlanCode, tsbApply.tsbPlanCode) LEFT OUTER JOIN
			tsbPayee ON tsbDecideDtl.tsbPayeeNo = tsbPayee.tsbPayeeNo
	WHERE tsbDecideDtl.tsbYear =@tsbYear
	AND	tsbDecideDtl.tsbOutlayYear = tsbDecideDtl.tsbBgtYear
	AND tsbDecideDtl.tsbBgtYear = tsbDecideDtl.tsbOutlayYear
) A
inner join
(
	SELECT  '預撥' AS ExchType, CONVERT(VARCHAR(10), 
			tsbPrePay.tsbMarkDate, 111) AS '日期', 
			CONVERT(VARCHAR,tsbPrePayDtl.FK_VisaNo) + '-' + CONVERT(VARCHAR, tsbPrePayDtl.FK_DetailNo) AS FK_ViewNo, 
			tsbPrePayDtl.FK_VisaNo, tsbPrePayDtl.FK_DetailNo, 
			'預撥號：' + CONVERT(VARCHAR, tsbPrePayDtl.tsbPrePayNo) AS '檢視碼', 
			CONVERT(VARCHAR, tsbPrePayDtl.tsbPrePayNo) + '-0' AS ViewCode, 
			CONVERT(INT, tsbPrePayDtl.tsbMoney) AS tsbMoney, 
			tsbPrePayDtl.tsbExchNo, 
			CASE WHEN isnull(tsbPrePayDtl.tsbExchNo, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
			tsbPrePayDtl.tsbExchMakeDate, tsbPrePayDtl.tsbExchPassDate, tsbPrePayDtl.tsbYear, 
			tsbPrePayDtl.tsbApplyNo, tsbPrePayDtl.tsbDecideNo, tsbPrePayDtl.tsbApplySeq, 
			tsbPrePayDtl.tsbDecideSeq, tsbPrePayDtl.tsbPrePayYear AS ViewYear, 
			tsbPrePayDtl.tsbPrePayNo AS ViewNo, 0 AS tsbReceiveSeq
	FROM    tsbPrePayDtl INNER JOIN
			tsbPrePay ON tsbPrePayDtl.tsbYear = tsbPrePay.tsbYear AND 
			tsbPrePayDtl.tsbApplyNo = tsbPrePay.tsbApplyNo AND 
			tsbPrePayDtl.tsbDecideNo = tsbPrePay.tsbDecideNo AND 
			tsbPrePayDtl.tsbPrePayYear = tsbPrePay.tsbPrePayYear AND 
			tsbPrePayDtl.tsbPrePayNo = tsbPrePay.tsbPrePayNo
	WHERE tsbPrePayDtl.tsbYear =@tsbYear
	AND tsbPrePay.tsbPassFlag = '1'
	union all
	SELECT  '核銷實支' AS ExchType, CONVERT(VARCHAR(10), 
			tsbPay.tsbMarkDate, 111) AS '日期', 
			CONVERT(VARCHAR,tsbPayDtl.FK_VisaNo) + '-' + CONVERT(VARCHAR, tsbPayDtl.FK_DetailNo) AS FK_ViewNo, 
			tsbPayDtl.FK_VisaNo, tsbPayDtl.FK_DetailNo, 
			'核銷號：' + CONVERT(VARCHAR, tsbPayDtl.tsbPayNo) AS '檢視碼', 
			CONVERT(VARCHAR, tsbPayDtl.tsbPayNo) + '-0' AS ViewCode, 
			CONVERT(INT, tsbPayDtl.tsbCash) AS tsbMoney, tsbPayDtl.tsbExchNo, 
			CASE WHEN isnull(tsbPayDtl.tsbExchNo, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
			tsbPayDtl.tsbExchMakeDate, tsbPayDtl.tsbExchPassDate, tsbPayDtl.tsbYear, 
			tsbPayDtl.tsbApplyNo, tsbPayDtl.tsbDecideNo, tsbPayDtl.tsbApplySeq, 
			tsbPayDtl.tsbDecideSeq, tsbPayDtl.tsbPayYear AS ViewYear, 
			tsbPayDtl.tsbPayNo AS ViewNo, 0 AS tsbReceiveSeq
	FROM    tsbPayDtl INNER JOIN
			tsbPay ON tsbPayDtl.tsbYear = tsbPay.tsbYear AND tsbPayDtl.tsbApplyNo = tsbPay.tsbApplyNo AND 
			tsbPayDtl.tsbDecideNo = tsbPay.tsbDecideNo AND tsbPayDtl.tsbPayYear = tsbPay.tsbPayYear AND 
			tsbPayDtl.tsbPayNo = tsbPay.tsbPayNo
	WHERE tsbPayDtl.tsbYear =@tsbYear
	AND	tsbPay.tsbPassFlag = '1'
	AND tsbPayDtl.tsbCash > 0 
	union all
	SELECT  '估列' AS ExchType, 
			CONVERT(VARCHAR(10), tsbEstimateDate, 111) AS '日期', 
			CONVERT(VARCHAR, FK_VisaNo) + '-' + CONVERT(VARCHAR, FK_DetailNo) AS FK_ViewNo, 
			FK_VisaNo, FK_DetailNo, 
			'估列號：' + CONVERT(VARCHAR,tsbEstimateNo) AS '檢視碼', 
			CONVERT(VARCHAR, tsbEstimateNo) + '-0' AS ViewCode, 
			CONVERT(INT, tsbEstimateMoney) AS tsbMoney, tsbExchNo, 
			CASE WHEN isnull(tsbEstimate.tsbExchNo, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
			tsbExchMakeDate, tsbExchPassDate, tsbYear, tsbApplyNo, tsbDecideNo, tsbApplySeq, 
			tsbDecideSeq, 0 AS ViewYear, 
			tsbEstimateNo AS ViewNo, 0 AS tsbReceiveSeq
	FROM    tsbEstimate
	WHERE tsbEstimate.tsbYear =@tsbYear
	AND	tsbEstimate.tsbPassFlag = '1'
	union all
-- 	SELECT  '核銷轉正' AS ExchType, 
-- 			CONVERT(VARCHAR(10), tsbPay.tsbMarkDate, 111) AS '日期', 
-- 			CONVERT(VARCHAR, tsbPayOffset.FK_VisaNo1) + '-' + CONVERT(VARCHAR, tsbPayOffset.FK_DetailNo1) AS FK_ViewNo, 
-- 			tsbPayOffset.FK_VisaNo1 as FK_VisaNo, tsbPayOffset.FK_DetailNo1 as FK_DetailNo, 
--             --  暫時先把沖抵資料 tsbPrePayYear ＆ tsbPrePayNo 記錄在這。 in 105/04/28
-- 			CONVERT(VARCHAR, tsbPayOffset.tsbPrePayYear) + '-' + CONVERT(VARCHAR, tsbPayOffset.tsbPrePayNo) AS '檢視碼', 
-- 			CONVERT(VARCHAR, tsbPayDtl.tsbPayNo) + '-0' AS ViewCode, 
-- 			CONVERT(INT, tsbPayOffset.tsbPreMoney) AS tsbMoney, 
--             tsbPayOffset.tsbExchNo1 as tsbExchNo, 
-- 			CASE WHEN isnull(tsbPayDtl.tsbExchNo1, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
-- 			tsbPayOffset.tsbExchMakeDate1 as tsbExchMakeDate, 
--             tsbPayOffset.tsbExchPassDate1 as tsbExchPassDate, 
-- 			tsbPayDtl.tsbYear, tsbPayDtl.tsbApplyNo, tsbPayDtl.tsbDecideNo,  
-- 			tsbPayDtl.tsbApplySeq, tsbPayDtl.tsbDecideSeq, 
--             tsbPayOffset.tsbPayYear AS ViewYear, 
-- 			tsbPayOffset.tsbPayNo AS ViewNo, 
--             0 AS tsbReceiveSeq
-- 	FROM    tsbPayDtl
-- 			INNER JOIN tsbPay ON tsbPayDtl.tsbYear = tsbPay.tsbYear AND 
-- 			                     tsbPayDtl.tsbApplyNo = tsbPay.tsbApplyNo AND tsbPayDtl.tsbDecideNo = tsbPay.tsbDecideNo AND  
-- 		                         tsbPayDtl.tsbPayYear = tsbPay.tsbPayYear AND tsbPayDtl.tsbPayNo = tsbPay.tsbPayNo
--             LEFT JOIN tsbPayOffset ON tsbPayDtl.tsbYear = tsbPayOffset.tsbYear AND 
--                                       tsbPayDtl.tsbApplyNo = tsbPayOffset.tsbApplyNo AND  tsbPayDtl.tsbApplySeq = tsbPayOffset.tsbApplySeq AND
--                                       tsbPayDtl.tsbDecideNo = tsbPayOffset.tsbDecideNo AND tsbPayDtl.tsbDecideSeq = tsbPayOffset.tsbDecideSeq AND
--                                       tsbPayDtl.tsbPayYear = tsbPayOffset.tsbPayYear AND tsbPayDtl.tsbPayNo = tsbPayOffset.tsbPayNo
-- 	WHERE tsbPayDtl.tsbYear = @tsbYear
--           AND ISNULL(tsbPayOffset.tsbPreMoney,0) > 0
-- 	      AND tsbPay.tsbPassFlag = '1'
-- 	union all
	SELECT  '預撥繳回' AS ExchType, 
			CONVERT(VARCHAR(10), tsbReceipt.tsbReceiveDate, 111) AS '日期', 
			CONVERT(VARCHAR, tsbReceipt.FK_VisaNo) + '-' + CONVERT(VARCHAR, tsbReceipt.FK_DetailNo) AS FK_ViewNo, 
			tsbReceipt.FK_VisaNo, tsbReceipt.FK_DetailNo, 
			'預撥號：' + CONVERT(VARCHAR, tsbReceipt.tsbPrePayNo)  + '<br/>' + '繳回號：' + CONVERT(VARCHAR, tsbReceipt.tsbReceiveSeq) AS '檢視碼', 
			CONVERT(VARCHAR, tsbReceipt.tsbPrePayNo) + '-' + CONVERT(VARCHAR, tsbReceipt.tsbReceiveSeq) AS ViewCode, 
			CONVERT(INT, tsbReceipt.tsbReceiveMoney) AS tsbMoney, tsbReceipt.tsbExchNo, 
			CASE WHEN isnull(tsbReceipt.tsbExchNo, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
			tsbReceipt.tsbExchMakeDate, tsbReceipt.tsbExchPassDate, 
			tsbReceipt.tsbYear, tsbReceipt.tsbApplyNo, tsbReceipt.tsbDecideNo, tsbReceipt.tsbApplySeq, 
			tsbReceipt.tsbDecideSeq, tsbReceipt.tsbPrePayYear AS ViewYear, 
			tsbReceipt.tsbPrePayNo AS ViewNo, tsbReceipt.tsbReceiveSeq
	FROM    tsbPrePayDtl INNER JOIN
			tsbPrePay ON tsbPrePayDtl.tsbYear = tsbPrePay.tsbYear AND 
			tsbPrePayDtl.tsbApplyNo = tsbPrePay.tsbApplyNo AND 
			tsbPrePayDtl.tsbDecideNo = tsbPrePay.tsbDecideNo AND 
			tsbPrePayDtl.tsbPrePayYear = tsbPrePay.tsbPrePayYear AND 
			tsbPrePayDtl.tsbPrePayNo = tsbPrePay.tsbPrePayNo INNER JOIN
			tsbReceipt ON tsbPrePayDtl.tsbYear = tsbReceipt.tsbYear AND 
			tsbPrePayDtl.tsbApplyNo = tsbReceipt.tsbApplyNo AND 
			tsbPrePayDtl.tsbApplySeq = tsbReceipt.tsbApplySeq AND 
			tsbPrePayDtl.tsbDecideNo = tsbReceipt.tsbDecideNo AND 
			tsbPrePayDtl.tsbDecideSeq = tsbReceipt.tsbDecideSeq AND 
			tsbPrePayDtl.tsbPrePayYear = tsbReceipt.tsbPrePayYear AND 
			tsbPrePayDtl.tsbPrePayNo = tsbReceipt.tsbPrePayNo
	WHERE tsbPrePayDtl.tsbYear =@tsbYear
	AND tsbReceipt.tsbPrePayYear > 0
	AND tsbReceipt.tsbPrePayNo > 0
	union all
	SELECT  '核銷繳回' AS ExchType, 
			CONVERT(VARCHAR(10), tsbReceipt.tsbReceiveDate, 111) AS '日期', 
			CONVERT(VARCHAR, tsbReceipt.FK_VisaNo) + '-' + CONVERT(VARCHAR, tsbReceipt.FK_DetailNo) AS FK_ViewNo, 
			tsbReceipt.FK_VisaNo, tsbReceipt.FK_DetailNo, 
			'核銷號：' + CONVERT(VARCHAR, tsbReceipt.tsbPayNo) + '-' + '繳回號：' + CONVERT(VARCHAR, tsbReceipt.tsbReceiveSeq) AS '檢視碼', 
			CONVERT(VARCHAR, tsbReceipt.tsbPayNo) + '-' + CONVERT(VARCHAR, tsbReceipt.tsbReceiveSeq) AS ViewCode, 
			CONVERT(INT, tsbReceipt.tsbReceiveMoney) AS tsbMoney, tsbReceipt.tsbExchNo, 
			CASE WHEN isnull(tsbReceipt.tsbExchNo, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
			tsbReceipt.tsbExchMakeDate, tsbReceipt.tsbExchPassDate, 
			tsbReceipt.tsbYear, tsbReceipt.tsbApplyNo, tsbReceipt.tsbDecideNo, tsbReceipt.tsbApplySeq, 
			tsbReceipt.tsbDecideSeq, tsbReceipt.tsbPayYear AS ViewYear, 
			tsbReceipt.tsbPayNo AS ViewNo, tsbReceipt.tsbReceiveSeq
	FROM    tsbReceipt INNER JOIN
			tsbPayDtl INNER JOIN
			tsbPay ON tsbPayDtl.tsbYear = tsbPay.tsbYear AND tsbPayDtl.tsbApplyNo = tsbPay.tsbApplyNo AND 
			tsbPayDtl.tsbDecideNo = tsbPay.tsbDecideNo AND tsbPayDtl.tsbPayYear = tsbPay.tsbPayYear AND 
			tsbPayDtl.tsbPayNo = tsbPay.tsbPayNo ON tsbReceipt.tsbYear = tsbPayDtl.tsbYear AND 
			tsbReceipt.tsbApplyNo = tsbPayDtl.tsbApplyNo AND 
			tsbReceipt.tsbApplySeq = tsbPayDtl.tsbApplySeq AND 
			tsbReceipt.tsbDecideNo = tsbPayDtl.tsbDecideNo AND 
			tsbReceipt.tsbDecideSeq = tsbPayDtl.tsbDecideSeq AND 
			tsbReceipt.tsbPayYear = tsbPayDtl.tsbPayYear AND tsbReceipt.tsbPayNo = tsbPayDtl.tsbPayNo
	WHERE tsbReceipt.tsbYear =@tsbYear
	AND tsbReceipt.tsbPayYear > 0
	AND tsbReceipt.tsbPayNo > 0
	union all
	SELECT  '估列繳回' AS ExchType, 
			CONVERT(VARCHAR(10), tsbEstimateOverAgainst.tsbEstiOverAgainstDate, 111) AS '日期', 
			CONVERT(VARCHAR, tsbEstimateOverAgainst.PK_MainNo) + '-' + CONVERT(VARCHAR, tsbEstimateOverAgainst.PK_DetailNo) AS FK_ViewNo, 
			tsbEstimateOverAgainst.PK_MainNo, 
			tsbEstimateOverAgainst.PK_DetailNo, 
			'估列號：' + CONVERT(VARCHAR, tsbEstimateOverAgainst.tsbEstimateNo) + '-' + '繳回號：1' AS '檢視碼', 
			CONVERT(VARCHAR, tsbEstimateOverAgainst.tsbEstimateNo) + '-1' AS ViewCode, 
			CONVERT(INT, tsbEstimateOverAgainst.tsbEstiOverAgainstMoney) AS tsbMoney, 
			tsbEstimateOverAgainst.tran_F_MarkCode, 
			CASE WHEN isnull(tsbEstimateOverAgainst.tran_F_MarkCode, 0) > 0 THEN '1' ELSE '0' END AS ExchStatus, 
			tsbEstimateOverAgainst.tran_F_MarkDate, tsbEstimateOverAgainst.tran_F_PassDate, 
			tsbEstimateOverAgainst.tsbYear, tsbEstimateOverAgainst.tsbApplyNo, 
			tsbEstimateOverAgainst.tsbDecideNo, tsbEstimateOverAgainst.tsbApplySeq, 
			tsbEstimateOverAgainst.tsbDecideSeq, 0 AS ViewYear, 
			tsbEstimateOverAgainst.tsbEstimateNo AS ViewNo, 1 AS tsbReceiveSeq
	FROM    tsbEstimate INNER JOIN
			tsbEstimateOverAgainst ON tsbEstimate.tsbYear = tsbEstimateOverAgainst.tsbYear AND 
			tsbEstimate.tsbEstimateNo = tsbEstimateOverAgainst.tsbEstimateNo AND 
			tsbEstimate.tsbApplyNo = tsbEstimateOverAgainst.tsbApplyNo AND 
			tsbEstimate.tsbApplySeq = tsbEstimateOverAgainst.tsbApplySeq AND 
			tsbEstimate.tsbDecideNo = tsbEstimateOverAgainst.tsbDecideNo AND 
			tsbEstimate.tsbDecideSeq = tsbEstimateOverAgainst.tsbDecideSeq AND 
			tsbEstimate.tsbEstimateType = tsbEstimateOverAgainst.tsbEstimateType
	WHERE tsbEstimateOverAgainst.tsbYear =@tsbYear
) B
on A.tsbYear = B.tsbYear AND 
    A.tsbApplyNo = B.tsbApplyNo AND 
    A.tsbDecideNo = B.tsbDecideNo AND 
    A.tsbApplySeq = B.tsbApplySeq AND 
    A.tsbDecideSeq = B.tsbDecideSeq
";
            // The SQL has no ORDER BY; get_List does the sorting. The lines starting with --
            // inside the string are SQL comments, so that branch never runs.
            return sql;
        }
    }
}
