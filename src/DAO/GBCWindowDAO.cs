/*
 * Builds a one-row yearly summary of approved grant amounts, payments, spending, refunds and
 * budget for the year given in a search dictionary. getData takes the SQL text from getSQL,
 * appends a year filter, binds the year and runs the query, then the rows become GBCWindowView
 * objects. It narrows those rows in memory by plan name, account code prefix and plan code. It
 * then collapses them first per plan and account and then per year. The nested view class is both
 * the row shape of the query and the shape of the returned totals, in which only the year and the
 * amount fields are filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MyLibrary;
using shareFunction01;

namespace ShareTable.DAO
{
    /// <summary>
    /// Marks the class for design-time data binding tools that list data objects, such as an
    /// ObjectDataSource.
    /// </summary>
    [DataObject(true)]
    public class GBCWindowDAO : BaseDAO
    {
        public GBCWindowDAO() : base()
        {
        }

        public GBCWindowDAO(BaseDAO baseDao) : base(baseDao)
        {
        }

        /// <summary>
        /// Returns null when no row survives, which is also the outcome when SearchValue is null or
        /// its year is empty, because the parameter then stays NULL. A non-null SearchValue must
        /// hold all four keys tsbYear, tsbTrustSubsidyName, oulOutlayCode and tsbPlanCode, because
        /// the Dictionary indexer throws KeyNotFoundException for a missing key. An empty value
        /// only skips its filter.
        /// </summary>
        public GBCWindowView getData(Dictionary<string, string> SearchValue)
        {
            // The SQL text ends with the ON clause of the budget join, so a WHERE clause can be
            // appended straight after it.
            string sql = this.getSQL();
            // The array has a single slot: the year when one is supplied, else NULL, which matches
            // no row.
            SqlParameter[] pars = new SqlParameter[1] { new SqlParameter("@tsbYear", DBNull.Value) };
            if (SearchValue != null)
            {
                if (!string.IsNullOrEmpty(SearchValue["tsbYear"]))
                {
                    // The leading space separates the clause from the closing parenthesis of the
                    // SQL. It filters the resolved year of E, which is the previous year for
                    // grants matched in the transfer table. Those rows are dropped here, so every
                    // remaining row carries the requested year.
                    sql += " where 1=1 and E.tsbYear = @tsbYear";
                    // Convert.ToInt16 throws FormatException for text that is not a whole number
                    // and OverflowException outside -32768 to 32767.
                    Int16 iyear = Convert.ToInt16(SearchValue["tsbYear"]);
                    // Replacing slot 0 keeps the array at one entry, and @tsbYear is the only
                    // parameter the SQL names.
                    pars[0] = new SqlParameter("@tsbYear", iyear);
                }
            }

            // The DataTable columns are the aliases of the outer SELECT, such as 預算數 and 列支科目代碼,
            // which are spelled the same as the view properties.
            DataTable DT = DataBaseExt.SelectQueryData(sql, pars);
            // AsEnumerable keeps the following Where and GroupBy calls as deferred LINQ to
            // Objects, so none of them runs until FirstOrDefault pulls the result.
            var Result = DataToEntity.ToList<GBCWindowView>(DT).AsEnumerable();

            if (SearchValue != null)
            {
                // These filters act on the ungrouped detail rows, so they decide which grants feed
                // the totals. Each value sits in its own local, and the lambdas read it when the
                // deferred query finally runs. A row must pass every non-empty filter.
                string tmpValue1 = SearchValue["tsbTrustSubsidyName"];
                // string.Contains is an ordinal, case-sensitive substring match, so a plan name is
                // kept only when the text occurs in it exactly as typed.
                if (!string.IsNullOrEmpty(tmpValue1))
                    Result = Result.Where(x => x.受補捐助計畫名稱.Contains(tmpValue1));
                string tmpValue2 = SearchValue["oulOutlayCode"];
                // A prefix match: a value of "5" keeps account codes "51" and "52" but not "45".
                if (!string.IsNullOrEmpty(tmpValue2))
                    Result = Result.Where(x => x.列支科目代碼.StartsWith(tmpValue2));
                string tmpValue3 = SearchValue["tsbPlanCode"];
                // Exact equality, so a shorter or partial plan code matches nothing.
                if (!string.IsNullOrEmpty(tmpValue3))
                    Result = Result.Where(x => x.plnPlanCode == tmpValue3);
            }

            // The first grouping collapses grant rows to one row per year, plan and expense
            // account code. The budget is taken with Max, not Sum, because the SQL joins the same
            // budget figure of that plan and account onto every grant row of it. For example, three
            // grants on an account with a budget of 500 would sum to 1500, but Max gives 500. All
            // other amounts belong to each grant row and are summed.
            Result = Result.GroupBy(d => new { d.tsbYear, d.plnPlanCode, d.列支科目代碼 }).Select(tmp => new GBCWindowView
            {
                tsbYear = tmp.Key.tsbYear,
                列支科目代碼 = tmp.Key.列支科目代碼,
                預算數 = tmp.Max(x => x.預算數),
                計畫核定金額 = tmp.Sum(x => x.計畫核定金額),
                本年度撥付數 = tmp.Sum(x => x.本年度撥付數),
                累計撥付數 = tmp.Sum(x => x.累計撥付數),
                未撥數 = tmp.Sum(x => x.未撥數),
                合計 = tmp.Sum(x => x.合計),
                實際支用金額 = tmp.Sum(x => x.實際支用金額),
                繳回金額 = tmp.Sum(x => x.繳回金額),
                計畫完成結餘款 = tmp.Sum(x => x.計畫完成結餘款)
            });

            // Groups the per-plan-and-account rows by year and sums everything, including 預算數, so
            // each plan and account budget is counted once. For example, two accounts with budgets
            // 500 and 300 give 800. Because the SQL and the appended WHERE leave a single year,
            // there is at most one group. Enumerable.Sum over int uses checked arithmetic and
            // throws OverflowException if a total passes int.MaxValue.
            Result = Result.GroupBy(d => d.tsbYear).Select(tmp => new GBCWindowView
            {
                tsbYear = tmp.Key,
                預算數 = tmp.Sum(x => x.預算數),
                計畫核定金額 = tmp.Sum(x => x.計畫核定金額),
                本年度撥付數 = tmp.Sum(x => x.本年度撥付數),
                累計撥付數 = tmp.Sum(x => x.累計撥付數),
                未撥數 = tmp.Sum(x => x.未撥數),
                合計 = tmp.Sum(x => x.合計),
                實際支用金額 = tmp.Sum(x => x.實際支用金額),
                繳回金額 = tmp.Sum(x => x.繳回金額),
                計畫完成結餘款 = tmp.Sum(x => x.計畫完成結餘款)
            });

            // If no group exists, FirstOrDefault returns null. Otherwise only tsbYear and the ten
            // amounts are set. The string properties are null and the other number properties are
            // 0, since neither projection assigns them.
            return Result.FirstOrDefault();
        }

        private string getSQL()
        {
            //查詢：核定資料，估列資料，預付資料，核銷資料，預付繳回資料，實支繳回資料
            string sql = @"SELECT  E.tsbApplyWordNum,E.tsbYear,E.tsbApplyNo,E.tsbApplySeq,E.tsbDecideNo,E.tsbDecideSeq,
	E.受補捐助單位名稱,E.受補捐助計畫名稱,E.plnPlanCode,
	isnull(F.bgtMoney,0) as 預算數, 
	E.列支科目代碼, E.列支科目名稱,
	E.計畫核定金額,
	E.本年度撥付數,
	E.累計撥付數, 
	E.未撥數, 
	E.合計,
	E.實際支用金額,
	E. 繳回金額,
	E.計畫完成結餘款
from
(
	select  
		case when Y.tsbOldApplyWordNum is null then X.tsbApplyWordNum else Y.tsbOldApplyWordNum end as tsbApplyWordNum,
		case when Y.tsbOldYear is null then X.tsbYear else Y.tsbOldYear end as tsbYear,
		case when Y.tsbOldApplyNo is null then X.tsbApplyNo else Y.tsbOldApplyNo end as tsbApplyNo,
		case when Y.tsbOldApplySeq is null then X.tsbApplySeq else Y.tsbOldApplySeq end as tsbApplySeq,
		case when Y.tsbOldDecideNo is null then X.tsbDecideNo else Y.tsbOldDecideNo end as tsbDecideNo,
		case when Y.tsbOldDecideSeq is null then X.tsbDecideSeq else Y.tsbOldDecideSeq end as tsbDecideSeq,
		X.受補捐助單位名稱, X.受補捐助計畫名稱,X.plnPlanCode,
		X.codCodeVer,X.列支科目代碼, X.列支科目名稱,
		X.計畫核定金額,
		X.本年度撥付數,
		X.累計撥付數, 
		X.未撥數, 
		X.合計,
		X.實際支用金額,
		X. 繳回金額,
		X.計畫完成結餘款
	from
	(
		select A.tsbApplyWordNum,A.tsbYear,A.tsbApplyNo,A.tsbApplySeq,A.tsbDecideNo,A.tsbDecideSeq,
			isnull(A.tsbPayeeName,'') as 受補捐助單位名稱, A.tsbTrustSubsidyName as 受補捐助計畫名稱,
			A.plnPlanCode,A.oulOutlayCode as 列支科目代碼, A.codCodeVer,A.oulOutlayName as 列支科目名稱,
			convert(int,A.tsbMoneyTotal) as 計畫核定金額,
			convert(int,isnull(B.tsbCash,0)) as 本年度撥付數,
			convert(int,isnull(B.tsbCash,0)) as 累計撥付數, 
			convert(int,A.tsbMoneyTotal-isnull(B.tsbCash,0)) as 未撥數, 
			convert(int,(isnull(B.tsbCash,0)+(A.tsbMoneyTotal-isnull(B.tsbCash,0)))) as 合計,
			convert(int,isnull(B.tsbFee,0)) as 實際支用金額, 
			convert(int,isnull(B.tsbReceiveMoney,0)) as 繳回金額,
			convert(int,(isnull(B.tsbCash,0)+(A.tsbMoneyTotal-isnull(B.tsbCash,0))))-convert(int,isnull(B.tsbFee,0)) as 計畫完成結餘款
		from
		(
			--核定資料Start
			SELECT  distinct 
					tsbApply.tsbApplyWordNum, tsbDecideDtl.tsbYear, tsbDecideDtl.tsbApplyNo, 
					tsbDecideDtl.tsbApplySeq, tsbDecideDtl.tsbDecideNo, tsbDecideDtl.tsbDecideSeq, 
					(SELECT          plnPlanCode
						FROM               codPlanCode
						WHERE           (codCodeVer = tsbApply.tsbBgtYear) AND (tsbApply.tsbPlanCode LIKE plnPlanCode + '%') AND (plnLevel = 1)) 
					AS 業務計畫代碼,
					(SELECT          plnPlanName
						FROM               codPlanCode AS codPlanCode_2
						WHERE           (codCodeVer = tsbApply.tsbBgtYear) AND (tsbApply.tsbPlanCode LIKE plnPlanCode + '%') AND (plnLevel = 1)) 
					AS 業務計畫,
					codPlanCode_1.plnPlanCode, codPlanCode_1.plnPlanName, codOutlayCode.codCodeVer, codOutlayCode.oulOutlayCode, 
					codOutlayCode.oulOutlayName, tsbApply.tsbTrustSubsidyName, tsbDecideDtl.tsbPayeeName, 
					tsbDecideDtl.tsbPayeeNo, tsbDecideDtl.tsbMoneyTotal, 
					tsbDecide.tsbWorkUserNo, tsbDecide.tsbWorkUnitNo, codDepartName.dptName
			FROM    tsbPayeeProperty INNER JOIN
                    tsbPayee ON 
                    tsbPayeeProperty.tsbPayeePropertyNo = tsbPayee.tsbPayeePropertyNo RIGHT OUTER JOIN
                    tsbDecide INNER JOIN
                    tsbDecideDtl ON tsbDecide.tsbYear = tsbDecideDtl.tsbYear AND 
                    tsbDecide.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
                    tsbDecide.tsbDecideNo = tsbDecideDtl.tsbDecideNo INNER JOIN
                    tsbApply ON tsbDecide.tsbYear = tsbApply.tsbYear AND 
                    tsbDecide.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
                    tsbApplyDtl ON tsbApply.tsbYear = tsbApplyDtl.tsbYear AND 
                    tsbApply.tsbApplyNo = tsbApplyDtl.tsbApplyNo INNER JOIN
                    codOutlayCode ON tsbDecideDtl.tsbOutlayYear = codOutlayCode.codCodeVer AND 
                    tsbDecideDtl.tsbOutlayCode = codOutlayCode.oulOutlayCode INNER JOIN
                    codPlanCode AS codPlanCode_1 ON tsbApply.tsbBgtYear = codPlanCode_1.codCodeVer AND 
                    tsbApply.tsbPlanCode = codPlanCode_1.plnPlanCode INNER JOIN
                    codDepartName ON tsbDecide.tsbWorkUnitNo = codDepartName.dptCode ON 
                    tsbPayee.tsbPayeeNo = tsbDecideDtl.tsbPayeeNo
			where   (tsbDecideDtl.tsbOutlayYear=tsbDecideDtl.tsbBgtYear)
			and tsbDecideDtl.tsbYear=@tsbYear and (tsbDecideDtl.tsbBgtYear=tsbDecideDtl.tsbOutlayYear)
			--核定資料End
		) A
		left join 
		(
			SELECT  C.tsbYear, C.tsbApplyNo, C.tsbApplySeq, C.tsbDecideNo, C.tsbDecideSeq, C.tsbOutlayYear, C.oulOutlayCode, 
					C.oulOutlayName, sum(C.tsbMoney) as tsbMoney,
					sum(C.tsbEstimateMoney) as tsbEstimateMoney, sum(C.tsbFee) as tsbFee, 
					sum(C.tsbPreMoney) as tsbPreMoney, sum(C.tsbCash) as tsbCash ,  
					sum(C.tsbReceiveMoney) as tsbReceiveMoney, max(C.tsbReceiveDate) as tsbReceiveDate
			from
			(
				--預撥資料Start
				select M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq, M.tsbOutlayYear, M.oulOutlayCode, 
						M.oulOutlayName, sum(M.tsbMoney) as tsbMoney,sum(M.tsbEstimateMoney) as tsbEstimateMoney, 
						sum(M.tsbFee) as tsbFee, sum(M.tsbPreMoney) as tsbPreMoney, 
						sum(M.tsbCash) as tsbCash , sum(M.tsbReceiveMoney) as tsbReceiveMoney,null as tsbReceiveDate
				from
				(
					SELECT distinct tsbDecideDtl.tsbYear, tsbDecideDtl.tsbApplyNo, tsbDecideDtl.tsbApplySeq, 
							tsbDecideDtl.tsbDecideNo, tsbDecideDtl.tsbDecideSeq, tsbDecideDtl.tsbOutlayYear, codOutlayCode.oulOutlayCode, 
							codOutlayCode.oulOutlayName, 0 as tsbMoney,0 as tsbEstimateMoney, 0 as tsbFee, 0 as tsbPreMoney, 
							tsbPrePayDtl.tsbMoney as tsbCash , 0 as tsbReceiveMoney
					FROM    tsbPayee INNER JOIN
							tsbDecide INNER JOIN
							tsbDecideDtl ON tsbDecide.tsbYear = tsbDecideDtl.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
							tsbDecide.tsbDecideNo = tsbDecideDtl.tsbDecideNo INNER JOIN
							tsbApply ON tsbDecide.tsbYear = tsbApply.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
							tsbApplyDtl ON tsbApply.tsbYear = tsbApplyDtl.tsbYear AND 
							tsbApply.tsbApplyNo = tsbApplyDtl.tsbApplyNo INNER JOIN
							tsbPrePayDtl INNER JOIN
							tsbPrePay ON tsbPrePayDtl.tsbYear = tsbPrePay.tsbYear AND 
							tsbPrePayDtl.tsbApplyNo = tsbPrePay.tsbApplyNo AND 
							tsbPrePayDtl.tsbDecideNo = tsbPrePay.tsbDecideNo AND 
							tsbPrePayDtl.tsbPrePayYear = tsbPrePay.tsbPrePayYear AND 
							tsbPrePayDtl.tsbPrePayNo = tsbPrePay.tsbPrePayNo ON 
							tsbDecideDtl.tsbYear = tsbPrePayDtl.tsbYear AND 
							tsbDecideDtl.tsbApplyNo = tsbPrePayDtl.tsbApplyNo AND 
							tsbDecideDtl.tsbDecideNo = tsbPrePayDtl.tsbDecideNo AND 
							tsbDecideDtl.tsbApplySeq = tsbPrePayDtl.tsbApplySeq AND 
							tsbDecideDtl.tsbDecideSeq = tsbPrePayDtl.tsbDecideSeq ON 
							tsbPayee.tsbPayeeNo = tsbDecideDtl.tsbPayeeNo INNER JOIN
							codOutlayCode ON tsbDecideDtl.tsbOutlayYear = codOutlayCode.codCodeVer AND 
							tsbDecideDtl.tsbOutlayCode = codOutlayCode.oulOutlayCode
					where   (tsbDecideDtl.tsbOutlayYear=tsbDecideDtl.tsbBgtYear)
					and tsbPrePayDtl.tsbYear=@tsbYear and tsbDecideDtl.tsbBgtYear=tsbDecideDtl.tsbOutlayYear
				) M
				group by M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq, M.tsbOutlayYear, M.oulOutlayCode, 
						M.oulOutlayName
				--預撥資料End
				union all
				--核銷資料Start
				select M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq, M.tsbOutlayYear, M.oulOutlayCode, 
						M.oulOutlayName, sum(M.tsbMoney) as tsbMoney,sum(M.tsbEstimateMoney) as tsbEstimateMoney, 
						sum(M.tsbFee) as tsbFee, sum(M.tsbPreMoney) as tsbPreMoney, 
						sum(M.tsbCash) as tsbCash , sum(M.tsbReceiveMoney) as tsbReceiveMoney,null as tsbReceiveDate
				from
				(
					SELECT  distinct tsbDecideDtl.tsbYear, tsbDecideDtl.tsbApplyNo, tsbDecideDtl.tsbApplySeq, 
							tsbDecideDtl.tsbDecideNo, tsbDecideDtl.tsbDecideSeq,tsbDecideDtl.tsbOutlayYear, 
							codOutlayCode.oulOutlayCode, codOutlayCode.oulOutlayName, tsbPayDtl.tsbMoney,
							tsbPayDtl.tsbEstimateMoney, tsbPayDtl.tsbFee, 
							tsbPayDtl.tsbPreMoney, tsbPayDtl.tsbCash, 
							0 as tsbReceiveMoney
					FROM    tsbPayDtl INNER JOIN
							tsbPay ON tsbPayDtl.tsbYear = tsbPay.tsbYear AND 
							tsbPayDtl.tsbApplyNo = tsbPay.tsbApplyNo AND tsbPayDtl.tsbDecideNo = tsbPay.tsbDecideNo AND 
							tsbPayDtl.tsbPayYear = tsbPay.tsbPayYear AND 
							tsbPayDtl.tsbPayNo = tsbPay.tsbPayNo INNER JOIN
							tsbDecide INNER JOIN
							tsbDecideDtl ON tsbDecide.tsbYear = tsbDecideDtl.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
							tsbDecide.tsbDecideNo = tsbDecideDtl.tsbDecideNo INNER JOIN
							tsbApply ON tsbDecide.tsbYear = tsbApply.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
							tsbApplyDtl ON tsbApply.tsbYear = tsbApplyDtl.tsbYear AND 
							tsbApply.tsbApplyNo = tsbApplyDtl.tsbApplyNo ON tsbPayDtl.tsbYear = tsbDecideDtl.tsbYear AND 
							tsbPayDtl.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
							tsbPayDtl.tsbDecideNo = tsbDecideDtl.tsbDecideNo AND 
							tsbPayDtl.tsbApplySeq = tsbDecideDtl.tsbApplySeq AND 
							tsbPayDtl.tsbDecideSeq = tsbDecideDtl.tsbDecideSeq INNER JOIN
							tsbPayee ON tsbDecideDtl.tsbPayeeNo = tsbPayee.tsbPayeeNo INNER JOIN
							codOutlayCode ON tsbDecideDtl.tsbOutlayYear = codOutlayCode.codCodeVer AND 
							tsbDecideDtl.tsbOutlayCode = codOutlayCode.oulOutlayCode
					where   (tsbDecideDtl.tsbOutlayYear=tsbDecideDtl.tsbBgtYear)
					and tsbPayDtl.tsbYear=@tsbYear and tsbDecideDtl.tsbBgtYear=tsbDecideDtl.tsbOutlayYear
				) M
				group by M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq,M.tsbOutlayYear, 
						M.oulOutlayCode, M.oulOutlayName
				--核銷資料End
				union all
				--預撥繳回資料Start
				select M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq, M.tsbOutlayYear, M.oulOutlayCode, 
						M.oulOutlayName, sum(M.tsbMoney) as tsbMoney,sum(M.tsbEstimateMoney) as tsbEstimateMoney, 
						sum(M.tsbFee) as tsbFee, sum(M.tsbPreMoney) as tsbPreMoney, 
						sum(M.tsbCash) as tsbCash , sum(M.tsbReceiveMoney) as tsbReceiveMoney,max(tsbReceiveDate) as tsbReceiveDate
				from
				(
					SELECT  distinct tsbReceipt.tsbYear, tsbReceipt.tsbApplyNo, tsbReceipt.tsbApplySeq, 
							tsbReceipt.tsbDecideNo, tsbReceipt.tsbDecideSeq, tsbDecideDtl.tsbOutlayYear, 
							codOutlayCode.oulOutlayCode, codOutlayCode.oulOutlayName, 0 AS tsbMoney, 0 AS tsbEstimateMoney, 
							0 AS tsbFee, 0 AS tsbPreMoney, 0 AS tsbCash, 
							tsbReceipt.tsbReceiveMoney,
							convert(varchar(10),tsbReceipt.tsbReceiveDate,111) as tsbReceiveDate
					FROM    tsbReceipt INNER JOIN
							tsbDecide INNER JOIN
							tsbDecideDtl ON tsbDecide.tsbYear = tsbDecideDtl.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
							tsbDecide.tsbDecideNo = tsbDecideDtl.tsbDecideNo INNER JOIN
							tsbApply ON tsbDecide.tsbYear = tsbApply.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
							tsbApplyDtl ON tsbApply.tsbYear = tsbApplyDtl.tsbYear AND 
							tsbApply.tsbApplyNo = tsbApplyDtl.tsbApplyNo INNER JOIN
							tsbPrePayDtl INNER JOIN
							tsbPrePay ON tsbPrePayDtl.tsbYear = tsbPrePay.tsbYear AND 
							tsbPrePayDtl.tsbApplyNo = tsbPrePay.tsbApplyNo AND 
							tsbPrePayDtl.tsbDecideNo = tsbPrePay.tsbDecideNo AND 
							tsbPrePayDtl.tsbPrePayYear = tsbPrePay.tsbPrePayYear AND 
							tsbPrePayDtl.tsbPrePayNo = tsbPrePay.tsbPrePayNo ON 
							tsbDecideDtl.tsbYear = tsbPrePayDtl.tsbYear AND 
							tsbDecideDtl.tsbApplyNo = tsbPrePayDtl.tsbApplyNo AND 
							tsbDecideDtl.tsbDecideNo = tsbPrePayDtl.tsbDecideNo AND 
							tsbDecideDtl.tsbApplySeq = tsbPrePayDtl.tsbApplySeq AND 
							tsbDecideDtl.tsbDecideSeq = tsbPrePayDtl.tsbDecideSeq ON 
							tsbReceipt.tsbYear = tsbPrePayDtl.tsbYear AND 
							tsbReceipt.tsbApplyNo = tsbPrePayDtl.tsbApplyNo AND 
							tsbReceipt.tsbApplySeq = tsbPrePayDtl.tsbApplySeq AND 
							tsbReceipt.tsbDecideNo = tsbPrePayDtl.tsbDecideNo AND 
							tsbReceipt.tsbDecideSeq = tsbPrePayDtl.tsbDecideSeq AND 
							tsbReceipt.tsbPrePayYear = tsbPrePayDtl.tsbPrePayYear AND 
							tsbReceipt.tsbPrePayNo = tsbPrePayDtl.tsbPrePayNo INNER JOIN
							codOutlayCode ON tsbDecideDtl.tsbOutlayYear = codOutlayCode.codCodeVer AND 
							tsbDecideDtl.tsbOutlayCode = codOutlayCode.oulOutlayCode INNER JOIN
							tsbPayee ON tsbDecideDtl.tsbPayeeNo = tsbPayee.tsbPayeeNo
					where   (tsbDecideDtl.tsbOutlayYear=tsbDecideDtl.tsbBgtYear)
					and tsbReceipt.tsbYear=@tsbYear and tsbDecideDtl.tsbBgtYear=tsbDecideDtl.tsbOutlayYear
				) M
				group by M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq,M.tsbOutlayYear, 
						M.oulOutlayCode, M.oulOutlayName
				--預撥繳回資料End
				union all
				--實支繳回資料Start
				select M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq, M.tsbOutlayYear, M.oulOutlayCode, 
						M.oulOutlayName, sum(M.tsbMoney) as tsbMoney,sum(M.tsbEstimateMoney) as tsbEstimateMoney, 
						sum(M.tsbFee) as tsbFee, sum(M.tsbPreMoney) as tsbPreMoney, 
						sum(M.tsbCash) as tsbCash , sum(M.tsbReceiveMoney) as tsbReceiveMoney,max(tsbReceiveDate) as tsbReceiveDate
				from
				(
					SELECT  distinct tsbReceipt.tsbYear, tsbReceipt.tsbApplyNo, tsbReceipt.tsbApplySeq, 
							tsbReceipt.tsbDecideNo, tsbReceipt.tsbDecideSeq, tsbDecideDtl.tsbOutlayYear, 
							codOutlayCode.oulOutlayCode, codOutlayCode.oulOutlayName, 0 AS tsbMoney, 0 AS tsbEstimateMoney, 
							0 AS tsbFee, 0 AS tsbPreMoney, 0 AS tsbCash,  
							tsbReceipt.tsbReceiveMoney,
							convert(varchar(10),tsbReceipt.tsbReceiveDate,111) as tsbReceiveDate
					FROM    tsbPayDtl INNER JOIN
							tsbPay ON tsbPayDtl.tsbYear = tsbPay.tsbYear AND 
							tsbPayDtl.tsbApplyNo = tsbPay.tsbApplyNo AND tsbPayDtl.tsbDecideNo = tsbPay.tsbDecideNo AND 
							tsbPayDtl.tsbPayYear = tsbPay.tsbPayYear AND 
							tsbPayDtl.tsbPayNo = tsbPay.tsbPayNo INNER JOIN
							tsbDecide INNER JOIN
							tsbDecideDtl ON tsbDecide.tsbYear = tsbDecideDtl.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
							tsbDecide.tsbDecideNo = tsbDecideDtl.tsbDecideNo INNER JOIN
							tsbApply ON tsbDecide.tsbYear = tsbApply.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
							tsbApplyDtl ON tsbApply.tsbYear = tsbApplyDtl.tsbYear AND 
							tsbApply.tsbApplyNo = tsbApplyDtl.tsbApplyNo ON tsbPayDtl.tsbYear = tsbDecideDtl.tsbYear AND 
							tsbPayDtl.tsbApplyNo = tsbDecideDtl.tsbApplyNo AND 
							tsbPayDtl.tsbDecideNo = tsbDecideDtl.tsbDecideNo AND 
							tsbPayDtl.tsbApplySeq = tsbDecideDtl.tsbApplySeq AND 
							tsbPayDtl.tsbDecideSeq = tsbDecideDtl.tsbDecideSeq INNER JOIN
							tsbPayee ON tsbDecideDtl.tsbPayeeNo = tsbPayee.tsbPayeeNo INNER JOIN
							tsbReceipt ON tsbPayDtl.tsbYear = tsbReceipt.tsbYear AND 
							tsbPayDtl.tsbApplyNo = tsbReceipt.tsbApplyNo AND 
							tsbPayDtl.tsbApplySeq = tsbReceipt.tsbApplySeq AND 
							tsbPayDtl.tsbDecideNo = tsbReceipt.tsbDecideNo AND 
							tsbPayDtl.tsbDecideSeq = tsbReceipt.tsbDecideSeq AND 
							tsbPayDtl.tsbPayYear = tsbReceipt.tsbPayYear AND 
							tsbPayDtl.tsbPayNo = tsbReceipt.tsbPayNo INNER JOIN
							codOutlayCode ON tsbDecideDtl.tsbOutlayYear = codOutlayCode.codCodeVer AND 
							tsbDecideDtl.tsbOutlayCode = codOutlayCode.oulOutlayCode
					where   (tsbDecideDtl.tsbOutlayYear=tsbDecideDtl.tsbBgtYear)
					and tsbReceipt.tsbYear=@tsbYear and tsbDecideDtl.tsbBgtYear=tsbDecideDtl.tsbOutlayYear
				) M
				group by M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, 
						M.tsbDecideNo, M.tsbDecideSeq,M.tsbOutlayYear, 
						M.oulOutlayCode, M.oulOutlayName
				--實支繳回資料End
				union all
				--估列資料Start
				SELECT  M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, M.tsbDecideNo, 
						M.tsbDecideSeq,M.tsbOutlayYear, M.oulOutlayCode, M.oulOutlayName, 
						sum(M.tsbMoney) as tsbMoney,sum(M.tsbEstimateMoney) as tsbEstimateMoney, sum(M.tsbFee) as tsbFee, 
						sum(M.tsbPreMoney) as tsbPreMoney,sum(M.tsbCash) as	tsbCash,sum(M.tsbReceiveMoney) as tsbReceiveMoney,
						null as tsbReceiveDate
				from
				(
					SELECT  distinct tsbEstimate.tsbYear, tsbEstimate.tsbApplyNo, tsbEstimate.tsbApplySeq, tsbEstimate.tsbDecideNo, 
							tsbEstimate.tsbDecideSeq,tsbDecideDtl.tsbOutlayYear, codOutlayCode.oulOutlayCode, codOutlayCode.oulOutlayName, 
							0 as tsbMoney,0 as tsbEstimateMoney, tsbEstimate.tsbEstimateMoney as tsbFee, 
							0 as tsbPreMoney,0 as tsbCash ,0 as tsbReceiveMoney
					FROM    codOutlayCode INNER JOIN
							tsbDecideDtl INNER JOIN
							tsbPayee ON tsbDecideDtl.tsbPayeeNo = tsbPayee.tsbPayeeNo INNER JOIN
							tsbDecide ON tsbDecideDtl.tsbYear = tsbDecide.tsbYear AND 
							tsbDecideDtl.tsbApplyNo = tsbDecide.tsbApplyNo AND 
							tsbDecideDtl.tsbDecideNo = tsbDecide.tsbDecideNo INNER JOIN
							tsbApply ON tsbDecide.tsbYear = tsbApply.tsbYear AND 
							tsbDecide.tsbApplyNo = tsbApply.tsbApplyNo INNER JOIN
							tsbApplyDtl ON tsbApply.tsbYear = tsbApplyDtl.tsbYear AND 
							tsbApply.tsbApplyNo = tsbApplyDtl.tsbApplyNo INNER JOIN
							tsbEstimate ON tsbDecideDtl.tsbYear = tsbEstimate.tsbYear AND 
							tsbDecideDtl.tsbApplyNo = tsbEstimate.tsbApplyNo AND 
							tsbDecideDtl.tsbApplySeq = tsbEstimate.tsbApplySeq AND 
							tsbDecideDtl.tsbDecideNo = tsbEstimate.tsbDecideNo AND 
							tsbDecideDtl.tsbDecideSeq = tsbEstimate.tsbDecideSeq ON 
							codOutlayCode.codCodeVer = tsbDecideDtl.tsbOutlayYear AND 
							codOutlayCode.oulOutlayCode = tsbDecideDtl.tsbOutlayCode
					where   (tsbDecideDtl.tsbOutlayYear=tsbDecideDtl.tsbBgtYear)
					and tsbEstimate.tsbYear=@tsbYear and tsbEstimate.tsbBgtYear=tsbDecideDtl.tsbOutlayYear	
				) M
				group by M.tsbYear, M.tsbApplyNo, M.tsbApplySeq, M.tsbDecideNo, 
						M.tsbDecideSeq, M.tsbOutlayYear,M.oulOutlayCode, M.oulOutlayName
				--估列資料End
			) C
			group by C.tsbYear, C.tsbApplyNo, C.tsbApplySeq, C.tsbDecideNo, C.tsbDecideSeq, C.tsbOutlayYear, 
				C.oulOutlayCode, C.oulOutlayName
		) B
		on A.tsbYear=B.tsbYear and  A.tsbApplyNo=B.tsbApplyNo and A.tsbApplySeq=B.tsbApplySeq 
				and A.tsbDecideNo=B.tsbDecideNo and A.tsbDecideSeq=B.tsbDecideSeq
	) X
	left join
	(
		SELECT  tsbNewYear, tsbNewApplyNo, tsbNewApplySeq, tsbNewDecideNo, tsbNewDecideSeq, tsbKind, tsbOldYear, 
				tsbOldApplyNo, tsbOldApplySeq, tsbOldDecideNo, tsbOldDecideSeq,tsbOldApplyWordNum
		FROM    tsbTransfer
		where tsbNewYear=@tsbYear and tsbOldYear=@tsbYear-1 and tsbKind='1'
	) Y
	on X.tsbYear=Y.tsbNewYear and  X.tsbApplyNo=Y.tsbNewApplyNo and X.tsbApplySeq=Y.tsbNewApplySeq 
			and X.tsbDecideNo=Y.tsbNewDecideNo and X.tsbDecideSeq=Y.tsbNewDecideSeq
) E
left join 
(
	SELECT  bgtYear, bgtPlanCode,bgtOutlayYear,bgtOutlayCode, sum(convert(int,bgtMoney)) as bgtMoney
	FROM    bgtBudget
	where bgtYear=@tsbYear
	and (bgtBudget.bgtKind = '3' or bgtBudget.bgtKind = '4')
	group by bgtYear, bgtPlanCode,bgtOutlayYear,bgtOutlayCode
) F
on E.tsbYear=F.bgtYear and  E.plnPlanCode=F.bgtPlanCode
   and (E.列支科目代碼=F.bgtOutlayCode and E.codCodeVer=F.bgtOutlayYear)";

            // With approved total T, cash C and fee F, 未撥數 is T − C, 合計 is C + (T − C), which
            // equals T, and 計畫完成結餘款 is 合計 − F. For T = 1000, C = 600 and F = 450 that gives 400,
            // 1000 and 550. DISTINCT in each branch collapses the copies made by joining
            // tsbApplyDtl on year and application number only. Y swaps in the previous-year key of
            // grants carried over by a kind '1' transfer. F sums kind '3' and '4' budget rows per
            // plan, account and account version.
            return sql;
        }

        /// <summary>
        /// Marked [Serializable] so instances can pass through .NET runtime serialization; all of
        /// its state is strings and integers.
        /// </summary>
        [Serializable]
        public class GBCWindowView
        {
            /// <summary>
            /// tsbApplyWordNum through tsbDecideSeq hold the resolved grant key, which is the
            /// previous-year key for carried-over grants. They stay at their defaults in the totals
            /// getData returns.
            /// </summary>
            public string tsbApplyWordNum { get; set; }
            /// <summary>
            /// Int16, the same type as the search year after Convert.ToInt16. It is the only key
            /// still set in the final totals.
            /// </summary>
            public Int16 tsbYear { get; set; }
            public int tsbApplyNo { get; set; }
            public int tsbApplySeq { get; set; }
            public int tsbDecideNo { get; set; }
            public Int16 tsbDecideSeq { get; set; }
            /// <summary>
            /// '' rather than null when the grant detail has no payee name, because the query wraps
            /// it in isnull.
            /// </summary>
            public string 受補捐助單位名稱 { get; set; }
            /// <summary>
            /// The text that the name filter searches with Contains.
            /// </summary>
            public string 受補捐助計畫名稱 { get; set; }
            /// <summary>
            /// Compared for equality with the tsbPlanCode search value and used as a key of the
            /// first grouping. It is null in the returned totals.
            /// </summary>
            public string plnPlanCode { get; set; }
            /// <summary>
            /// 0 when no budget row of kind '3' or '4' matches the plan, account and account
            /// version, because the query wraps it in isnull.
            /// </summary>
            public int 預算數 { get; set; }
            /// <summary>
            /// Prefix-matched by the oulOutlayCode search value and a key of the first grouping.
            /// </summary>
            public string 列支科目代碼 { get; set; }
            public string 列支科目名稱 { get; set; }
            /// <summary>
            /// The approved total converted to int in SQL. 未撥數 and 合計 are derived from it.
            /// </summary>
            public int 計畫核定金額 { get; set; }
            /// <summary>
            /// Comes from the same summed cash as 累計撥付數, so the two are equal in every query row
            /// and in the totals.
            /// </summary>
            public int 本年度撥付數 { get; set; }
            public int 累計撥付數 { get; set; }
            /// <summary>
            /// Approved total minus cash. It is negative when more cash was paid than approved.
            /// </summary>
            public int 未撥數 { get; set; }
            public int 合計 { get; set; }
            /// <summary>
            /// Payment fees plus estimated amounts, since the estimate branch writes its money into
            /// tsbFee.
            /// </summary>
            public int 實際支用金額 { get; set; }
            /// <summary>
            /// Refunds from both refund branches. The query does not subtract them from 計畫完成結餘款.
            /// </summary>
            public int 繳回金額 { get; set; }
            /// <summary>
            /// 合計 minus 實際支用金額 in each query row. In the totals it is the sum of those per-row
            /// differences.
            /// </summary>
            public int 計畫完成結餘款 { get; set; }
        }
    }
}
