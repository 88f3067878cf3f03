/*
 * Lists unsettled overtime records from vw_OTData that are not yet recorded in
 * ZTempActPayeeDtlSelect for a given aceYear and aceNo. It also copies one chosen overtime record
 * into ZTempActPayeeDtlSelect with a raw INSERT ... SELECT, and reads those rows back with plan,
 * outlay and kind names added. The copy stores the overtime key in acnSourKeys, which get_List
 * checks, so an inserted record drops out of the next listing for the same year and number. Add
 * and Del only stage changes on the shared _model context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using ToolsFun;
using System.ComponentModel;
using DBModel;
using MyLibrary;

namespace ShareTable.DAO
{
    [DataObject(true)]
    public class ZTempActPayeeDtlSelectDAO : BaseDAO
    {
        public ZTempActPayeeDtlSelectDAO()
            : base() { }

        public ZTempActPayeeDtlSelectDAO(BaseDAO baseDao)
            : base(baseDao) { }

        /// <summary> 取得ZTempActPayeeDtlSelect</summary>
        /// <param name="aceYear">會計服務單位-顯示年度</param>
        /// <param name="aceNo">會計服務單位-服務次數</param>
        /// <param name="SearchValue">查詢條件</param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public IEnumerable<ZTempActPayeeDtlSelectView> get_List(int aceYear, int aceNo, Dictionary<string, string> SearchValue)
        {
            // Deferred query: it keeps only rows whose 已結報 is "0", maps them into the view type,
            // and runs nothing until it is enumerated.
            var query = from Z in _model.vw_OTData
                        where Z.已結報 == "0"
                        select new ZTempActPayeeDtlSelectView
                        {
                            OTDataKey = Z.加班單號,
                            DepName = Z.部門名稱,
                            PayCode = Z.薪資代碼,
                            PayName = Z.員工姓名,
                            OTDate = Z.加班年月,
                            OTHour = Z.加班總時數,
                            OTMoney = Z.加班費總和,
                            OTMemo = Z.加班事由
                        };
            // Drops any overtime key already stored as acnSourKeys under this same aceYear and
            // aceNo. The same record can still appear for a different year and number pair.
            var query1 = from a in query
                         where !_model.ZTempActPayeeDtlSelect.Any(x => x.aceYear == aceYear && x.aceNo == aceNo && x.acnSourKeys == a.OTDataKey)
                         select a;
            // With a null SearchValue the caller gets every unsettled, unpicked row, and no log is
            // written. Otherwise the dictionary must contain the keys OTSDate, OTEDate, PayCode
            // and PayName, because the indexer is used without a check. Both dates are read
            // through .Value, so each must convert to a date.
            if (SearchValue != null)
            {
                var tmpDate = DBConver.ToDate(SearchValue["OTSDate"]);
                // Builds a year-month integer: 2023-03-15 gives "2023" + "03" = 202303. Without
                // the zero padding, March would give 20233, which compares below 202212.
                int tmpSDate = DBConver.ToInt(tmpDate.Value.Year.ToString() + tmpDate.Value.Month.ToString().PadLeft(2, '0'));
                tmpDate = DBConver.ToDate(SearchValue["OTEDate"]);
                int tmpEDate = DBConver.ToInt(tmpDate.Value.Year.ToString() + tmpDate.Value.Month.ToString().PadLeft(2, '0'));
                // Both bounds are inclusive, and the day part is dropped, so the start and end
                // months are covered in full. Rows with a null OTDate fail the comparison and are
                // excluded.
                query1 = query1.Where(x => tmpSDate <= x.OTDate && x.OTDate <= tmpEDate);
                string tmpValue = SearchValue["PayCode"];
                // A null or empty value skips this filter. A non-empty value matches as a
                // substring, not as an exact code.
                if (false == string.IsNullOrEmpty(tmpValue))
                    query1 = query1.Where(x => x.PayCode.Contains(tmpValue));
                string tmpValue2 = SearchValue["PayName"];
                if (false == string.IsNullOrEmpty(tmpValue2))
                    query1 = query1.Where(x => x.PayName.Contains(tmpValue2));

                // log 查詢指令
                var objQuery = query1 as ObjectQuery<ZTempActPayeeDtlSelectView>;
                // Logs the SQL text generated from the query after all filters are applied.
                WriteSqlLog(objQuery.ToTraceString(), objQuery);
            }

            // Still deferred: the query runs when the caller enumerates it, against _model.
            return query1;
        }


        /// <summary> 產生加班單的簽呈資料 。</summary>
        /// <param name="parAceYear">會計服務單位-顯示年度</param>
        /// <param name="parAceNo">會計服務單位-服務次數</param>
        /// <param name="parAcdNo">帳務代碼-序號</param>
        /// <param name="parPlanCode">主辦計畫</param>
        /// <param name="parOutlayCode">主辦用途別</param>
        /// <param name="parSubKind">費用類別 1:差旅 2:加班</param>
        public void InsertZTempActPayeeDtl(int parAceYear, int parAceNo, int parAcdNo, string parPlanCode, string parOutlayCode, string parSubKind, string parOTDataKey)
        {
            // Copies one overtime record, picked by parOTDataKey, into ZTempActPayeeDtlSelect. The
            // result of SelectQueryData is discarded. The number of rows inserted depends on the
            // joins in getSQL: zero when the key is missing, and possibly more than one when the
            // payee has several basPayBank rows.
            string SQL = getSQL() ;

            // Each name must match a placeholder in getSQL exactly; the key goes in as @OTDataKey,
            // not with the par prefix.
            SqlParameter[] parameters = {
                new SqlParameter("@parAceYear", parAceYear),
                new SqlParameter("@parAceNo", parAceNo),
                new SqlParameter("@parAcdNo", parAcdNo),
                new SqlParameter("@parPlanCode", parPlanCode),
                new SqlParameter("@parOutlayCode", parOutlayCode ),
                new SqlParameter("@parSubKind", parSubKind ),
                new SqlParameter("@OTDataKey", parOTDataKey ),
            };
            MyLibrary.DataBaseExt.SelectQueryData(SQL, parameters)  ;

        }

        /// <summary>
        /// 查詢會計暫存匯款明細檔
        /// </summary>
        /// <param name="parAceYear">帳務代碼-服務年度</param>
        /// <param name="parAceNo">帳務代碼-服務次數</param>
        /// <returns></returns>
        public System.Data.DataTable SelectActPayeeDtl(int parAceYear, int parAceNo)
        {
            // Returns every staged payee row for this year and number, whatever its acnSubKind.
            string SQL = getSQL2();

            // The lowercase-c names @paraceYear and @paraceNo match the placeholders in getSQL2.
            SqlParameter[] parameters = {
                new SqlParameter("@paraceYear", parAceYear),
                new SqlParameter("@paraceNo", parAceNo),
            };
            System.Data.DataTable dt=MyLibrary.DataBaseExt.SelectQueryData(SQL, parameters)  ;

            return dt ;

        }

        private string getSQL()
        {
            // Money comes from 加班費總和, the memo from 加班事由 and acnSourKeys from 加班單號. acvOutlayYear
            // is set to @parAceYear, which getSQL2 then uses as codCodeVer. The bank name falls
            // back to codBankName when paydBankName is null or empty, because NULLIF turns '' into
            // NULL before ISNULL. The LEFT JOINs keep the overtime row even without a matching
            // payee, bank or department, leaving those columns NULL.
            string SQL = @"
INSERT INTO ZTempActPayeeDtlSelect 
(
             AutoDataNo, 
             aceYear, 
             aceNo, 
             acdNo, 
             acnDepositor, 
             acnDepositorNo, 
             acnBankName, 
             acnBankCode, 
             acnBranchCode, 
             acnPayName, 
             acnMoney, 
             acnTransferMoney, 
             acnPayFeeFlag, 
             acnPayFeeMoney, 
             acnPayTaxMoney, 
             acnDepositorType, 
             acnPayCode, 
             acnPayMethod, 
             acnPayID, 
             acnPayKind, 
             acnInvoiceNo, 
             acnEMail, 
             acnAddress, 
             acnAreaCode, 
             acnTel, 
             acnDepCode, 
             acnDepName, 
             acnEmpCode, 
             acnEmpName, 
             acnMemo, 
             acnDesc, 
             acvPlanCode, 
             acvOutlayCode, 
             acvPlanCodePN, 
             acvOutlayCodePN, 
             acvOutlayYear, 
             acnCateCode, 
             mmsMailCode, 
             acnSourKeys, 
             acnSortNo, 
             acnRejectFlag, 
             acnRejectMemo, 
             acnSubKind, 
             acnInputSourFlag
) 
SELECT
       NULL                                                AS AutoDataNo, 
       @parAceYear                                         AS aceYear, 
       @parAceNo                                           AS aceNo, 
       @parAcdNo                                           AS acdNo, 
       PB.paydDepositor                                    AS acnDepositor, 
       PB.paydDepositorNo                                  AS acnDepositorNo, 
       Isnull(Nullif(PB.paydBankName, ''), BN.bnkBankName) AS acnBankName, 
       PB.paydBankNo                                       AS acnBankCode, 
       PB.paydBankSubNo                                    AS acnBranchCode, 
       NULL                                                AS acnPayName, 
       Z.加班費總和                                        AS acnMoney, 
       NULL                                                AS acnTransferMoney, 
       NULL                                                AS acnPayFeeFlag, 
       NULL                                                AS acnPayFeeMoney, 
       0                                                   AS acnPayTaxMoney, 
       NULL                                                AS acnDepositorType, 
       PN.payCode                                          AS acnPayCode, 
       NULL                                                AS acnPayMethod, 
       PN.payID                                            AS acnPayID, 
       PN.payKind                                          AS acnPayKind, 
       NULL                                                AS acnInvoiceNo, 
       PN.payEMail                                         AS acnEMail, 
       PN.payAddress                                       AS acnAddress, 
       NULL                                                AS acnAreaCode, 
       PN.payTel1                                          AS acnTel, 
       PN.dptCode                                          AS acnDepCode, 
       DN.dptName                                          AS acnDepName, 
       PN.payCode                                          AS acnEmpCode, 
       PN.payName                                          AS acnEmpName, 
       Z.加班事由                                          AS acnMemo, 
       NULL                                                AS acnDesc, 
       @parPlanCode                                        AS acvPlanCode, 
       @parOutlayCode                                      AS acvOutlayCode, 
       NULL                                                AS acvPlanCodePN, 
       NULL                                                AS acvOutlayCodePN, 
       @parAceYear                                         AS acvOutlayYear, 
       NULL                                                AS acnCateCode, 
       NULL                                                AS mmsMailCode, 
       Z.加班單號                                          AS acnSourKeys, 
       NULL                                                AS acnSortNo, 
       NULL                                                AS acnRejectFlag, 
       NULL                                                AS acnRejectMemo, 
       @parSubKind                                         AS acnSubKind, --費用種類  1:差旅 2:加班
       0                                                   AS acnInputSourFlag --手動輸入旗標 , 1:手動 , 0:非手動 
FROM   vw_OTData Z 
       LEFT JOIN basPayName PN 
              ON Z.薪資代碼 = PN.payCode 
       LEFT JOIN basPayBank PB 
              ON PB.payCode = PN.payCode 
       LEFT JOIN codDepartName DN 
              ON PN.dptCode = DN.dptCode 
       LEFT JOIN codBankName AS BN 
              ON BN.bnkBankNo = PB.paydBankNo 
WHERE  Z.加班單號 = @OTDataKey
; 
";
            return SQL;
        }

        private string getSQL2()
        {
            // The LEFT JOINs keep rows whose plan, outlay or kind code has no match; the added
            // name columns are then NULL. Plan and outlay names are looked up by acvOutlayYear
            // together with the code. WHERE 1 = 1 is a neutral base for the AND conditions.
            string SQL = @"
    SELECT PD.*, 
           PN.plnPlanName  AS acvPlanName, 
           O.oulOutlayName AS acvOutlayName, 
           K.pekName       AS acnSubKindName 
    FROM   ZTempActPayeeDtlSelect PD 
           LEFT JOIN codPlanCode PN 
                  ON PN.codCodeVer = PD.acvOutlayYear AND PN.plnPlanCode = PD.acvPlanCode 
           LEFT JOIN codOutlayCode O 
                  ON O.codCodeVer = PD.acvOutlayYear AND O.oulOutlayCode = PD.acvOutlayCode 
           LEFT JOIN codActPayeeKind K 
                  ON K.pekCode = PD.acnSubKind 
    WHERE  1 = 1 
           AND aceYear = @paraceYear 
           AND aceNo = @paraceNo 
";

            return SQL;
        }

        /// <summary>
        ///  定義ZTempActPayeeDtlSelect的Struct
        /// </summary>
        [Serializable]
        public class ZTempActPayeeDtlSelectView
        {
            /// <summary>
            /// Holds the overtime form number, the value compared with acnSourKeys when picked rows
            /// are excluded.
            /// </summary>
            public string OTDataKey { get; set; }
            public string DepName { get; set; }
            public string PayCode { get; set; }
            public string PayName { get; set; }
            /// <summary>
            /// Compared as an integer with the yyyyMM bounds built in get_List.
            /// </summary>
            public int? OTDate { get; set; }
            public int? OTHour { get; set; }
            public decimal? OTMoney { get; set; }
            public string OTMemo { get; set; }
        }
        /// <summary>
        /// Only marks the entity as added on the context; nothing is written until that context's
        /// changes are saved.
        /// </summary>
        public void Add(ZTempActPayeeDtlSelect data)
        {
            _model.ZTempActPayeeDtlSelect.AddObject(data);
        }

        public void Del(ZTempActPayeeDtlSelect data)
        {
            // A null argument is ignored. A non-null entity is marked deleted on the context, and
            // the delete happens on the next save.
            if (data != null)
                _model.ZTempActPayeeDtlSelect.DeleteObject(data);
        }
    }
}
