/*
 * Creates and removes year-end carry-over accounting rows for one decided detail, which is keyed
 * by year, apply number and sequence, and decide number and sequence. insertActData runs a single
 * SQL batch that reads the decided amount and acmNo1 from tsbDecideDtl and allocates the next
 * acpPayNo in actPay. The batch then copies the tsbEstimate rows of type '1' into an actPay header
 * and an actPayVisa line, and stores the allocated number in tsbEstimate.tsbPayNoMapping.
 * deleteActData reads that stored number back to find and delete the same two rows, so it only
 * matches rows written by an earlier insertActData for the same key. The nested serializable
 * classes are row shapes built on that same five-part key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Web;
using DBModel;

namespace ShareTable.DAO
{
    [DataObject]
    public partial class CarryOverDAO : BaseDAO
    {
        /// <summary>
        /// Row shape holding the five-part key with a single date and one estimate and pre money
        /// pair.
        /// </summary>
        [Serializable]
        public class TempView
        { 
            public Int16 tsbYear { set; get; }
            public int tsbApplyNo { set; get; }
            public int tsbApplySeq { set; get; }
            public int tsbDecideNo { set; get; }
            public Int16 tsbDecideSeq { set; get; }
            public DateTime? tsbDate { set; get; }
            public Decimal? tsbEstimateMoney { set; get; }
            public Decimal? tsbPreMoney { set; get; }
        }

        /// <summary>
        /// Same key as TempView, but with separate estimate and pre dates and three numbered
        /// estimate and pre money pairs, so several amounts for one key fit on one row.
        /// </summary>
        [Serializable]
        public class OverView
        {
            public Int16 tsbYear { set; get; }
            public int tsbApplyNo { set; get; }
            public int tsbApplySeq { set; get; }
            public int tsbDecideNo { set; get; }
            public Int16 tsbDecideSeq { set; get; }
            public DateTime? tsbEstDate { set; get; }
            public DateTime? tsbPreDate { set; get; }
            public Decimal? tsbEstimateMoney01 { set; get; }
            public Decimal? tsbPreMoney01 { set; get; }
            public Decimal? tsbEstimateMoney02 { set; get; }
            public Decimal? tsbPreMoney02 { set; get; }
            public Decimal? tsbEstimateMoney03 { set; get; }
            public Decimal? tsbPreMoney03 { set; get; }
        }

        /// <summary>
        /// Wider row that adds the apply word number, payee, outlay, work unit, plan and trust
        /// subsidy fields to the key, money and date, with names carried next to their codes.
        /// </summary>
        [Serializable]
        public class CarryOverView
        { 
            public Int16 tsbYear { set; get;}
            public int tsbApplyNo { set; get;}
            public int tsbApplySeq { set; get;}
            public string tsbApplyWordNum { set; get; }
            public int tsbDecideNo { set; get;}
            public Int16 tsbDecideSeq { set; get;}
            public string tsbPayeeNo { set; get;}
            public string tsbPayeeName { set; get;}
            public Decimal? tsbMoney { set; get;}
            public Int16? tsbOutlayYear { set; get;}
            public string tsbOutlayCode { set; get;}
            public string tsbOutlayName { set; get;}
            public string tsbWorkUnitNo { set; get;}
            public string tsbWorkUserNo { set; get;}
            public string tsbWorkUnitName { set; get;}
            public string tsbPlanCode { set; get;}
            public string tsbPlanName { set; get;}
            public string tsbTrustSubsidyName { set; get;}
            public Decimal? tsbEstimateMoney { set; get;}
            public Decimal? tsbPreMoney { set; get;}
            public DateTime? tsbDate { set; get;}

        }

        /// <summary>
        /// Counts the rows get_List returns for the same SearchValue filters, so the count and the
        /// list stay in step whenever get_List changes.
        /// </summary>
        public int get_ListCount(Dictionary<string, string> SearchValue)
        {
            return get_List(SearchValue).Count();
        }

        /// <summary>
        /// Key values arrive as int and are bound as SQL parameters, even where the view classes
        /// hold them as Int16; UserName is written only into acpCreateUser.
        /// </summary>
        public void insertActData(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq, String UserName)
        {

            // Batch steps: @tsbDecMoney and @acmNo1 come from the first matching tsbDecideDtl row,
            // and acmNo1 falls back to tsbDecideSeq when NULL. @acpPayNo is the highest acpPayNo
            // for this year and apply number plus one, or 1 when there are none (existing 3 and 5
            // give 6). Both inserts and the final update use the same filter, so with no type '1'
            // estimate row nothing is written. acvAdjustMoney is the decided minus the estimated
            // amount (100 − 70 = 30), and it is NULL when no decided amount is found.
            var sql = @"

-- --範例
-- --SELECT * FROM actPay WHERE acmYear =105 AND acpMemo LIKE '%結轉保留%'
-- --SELECT * FROM actPayVisa WHERE acmYear =105 AND acvMemo LIKE '%結轉%'

-- Declare @tsbYear As Int
-- Set @tsbYear = 105
-- Declare @tsbApplyNo As Int
-- Set @tsbApplyNo = 9
-- Declare @tsbApplySeq As Int
-- Set @tsbApplySeq = 1
-- Declare @tsbDecideNo As Int
-- Set @tsbDecideNo = 1
-- Declare @tsbDecideSeq As Int
-- Set @tsbDecideSeq = 1

-- --核定明細金額
Declare @tsbDecMoney As money
SET @tsbDecMoney = 
(
	SELECT TOP(1) tsbMoney FROM tsbDecideDtl 
	WHERE tsbYear = @tsbYear 
	AND tsbApplyNo = @tsbApplyNo AND tsbApplySeq = @tsbApplySeq
	AND tsbDecideNo = @tsbDecideNo AND tsbDecideSeq = @tsbDecideSeq 
)

Declare @acmNo1 AS Int 
SET @acmNo1 = 
(
	SELECT TOP(1) ISNULL(acmNo1, tsbDecideSeq) AS acmNo1 FROM tsbDecideDtl  
	WHERE tsbYear = @tsbYear 
	AND tsbApplyNo = @tsbApplyNo AND tsbApplySeq = @tsbApplySeq
	AND tsbDecideNo = @tsbDecideNo AND tsbDecideSeq = @tsbDecideSeq 
);

Declare @acpPayNo AS Int 
SET @acpPayNo =
(
	SELECT ISNULL(MAX(acpPayNo), 0) + 1 FROM actPay
	WHERE acmYear = @tsbYear AND acmNo = @tsbApplyNo AND acpPayYear = @tsbYear
);


INSERT INTO actPay
(    
    acmYear, acmNo, acpPayYear, acpPayNo, acpPayMonth, acpPayDay, acpPayKind, acpBgtUnitNo, 
    acpMarkDate, acpTeaCode, acpMarkUnitNo, acpMarkUnitSubNo, acpMarkUserNo, acpMoney, acpMemo, 
    acpDtlMoney, acpPayCnt, acpProdVisaKind, acpGroupNo, acpCreateDTime, acpCreateUser, acpModifyDTime, 
    acpModifyUser, acpPassFlag, acpPassDate, acpPassMoney, acpPassBat, acpPassMemo, acpPassDTime, 
    acpPassUser, acpBasePrice, acmNo1, acpPayName, acmDate, acpUnitPassFlag, acpUnitPassDate, 
    acpUnitPassDTime, acpUnitPassUser, acpUnitPassMoney, acpUnitPassMemo, FK_VisaNo, acpAutoPrePayFlag, 
    acpEtcPayment, acpSubMemo, acpReadyFlag, acpUserModifyDTime, acpPayHour, acpReturnDate, acpPrePayDate, 
    acpEtcPayWordNum, acpPayNo_Old, acpBatchMemo, acpPayNoPrv, acpProcessType, acmAutoPrePayFlag, 
    acpDirectPay, acpPrePayName, acpAutoShouldPayFlag, acpIsAudit, actBuyKind
)
SELECT         
    E.tsbYear AS acmYear,-- Key
    E.tsbApplyNo AS acmNo, -- Key
    E.tsbYear AS acpPayYear, -- Key
    @acpPayNo AS acpPayNo, -- Key
    MONTH(E.tsbEstimateDate) AS acpPayMonth, 
    DAY(E.tsbEstimateDate) AS acpPayDay,
    '2' AS acpPayKind, -- 保留都標記 2
    NULL AS acpBgtUnitNo, 
    CONVERT(Varchar(10), E.tsbCreateDTime, 111) AS acpMarkDate,
    '' AS acpTeaCode,
    E.tsbBgtDepCode AS acpMarkUnitNo,
    NULL AS acpMarkUnitSubNo, 
    E.tsbCreateUser AS acpMarkUserNo,
    0 AS acpMoney, -- 主檔金額固定填 0
    '結轉保留' AS acpMemo, 
    NULL AS acpDtlMoney, NULL AS acpPayCnt, NULL AS acpProdVisaKind, NULL AS acpGroupNo,
	CONVERT(Varchar(10), GETDATE(), 111) AS acpCreateDTime, @UserName AS acpCreateUser, -- 記錄誰在何時保留的
    E.tsbModifyDTime AS acpModifyDTime,E.tsbModifyUser AS acpModifyUser,
    E.tsbPassFlag AS acpPassFlag, E.tsbPassDTime AS acpPassDate,
    NULL AS acpPassMoney, NULL AS acpPassBat, NULL AS acpPassMemo, 
    E.tsbPassDTime AS acpPassDTime, E.tsbPassUser AS acpPassUser,
    NULL AS acpBasePrice,
    @acmNo1 AS acmNo1, -- Key
    E.tsbPayeeName AS acpPayName,
    E.tsbEstimateDate AS acmDate,
    NULL AS acpUnitPassFlag, NULL AS acpUnitPassDate, NULL AS acpUnitPassDTime, NULL AS acpUnitPassUser,
    NULL AS acpUnitPassMoney, NULL AS acpUnitPassMemo, NULL AS FK_VisaNo, 
    NULL AS acpAutoPrePayFlag, NULL AS acpEtcPayment, NULL AS acpSubMemo, 
    NULL AS acpReadyFlag, NULL AS acpUserModifyDTime, NULL AS acpPayHour, NULL AS acpReturnDate, 
    NULL AS acpPrePayDate, NULL AS acpEtcPayWordNum, NULL AS acpPayNo_Old, NULL AS acpBatchMemo, 
    NULL AS acpPayNoPrv, NULL AS acpProcessType, NULL AS acmAutoPrePayFlag, NULL AS acpDirectPay, 
    NULL AS acpPrePayName, NULL AS acpAutoShouldPayFlag, NULL AS acpIsAudit, NULL AS actBuyKind
FROM tsbEstimate E
WHERE E.tsbYear = @tsbYear 
    AND E.tsbApplyNo = @tsbApplyNo AND E.tsbApplySeq = @tsbApplySeq
    AND E.tsbDecideNo = @tsbDecideNo AND E.tsbDecideSeq = @tsbDecideSeq 
    AND E.tsbEstimateType = '1' -- 估列期間區分(0:年中、1:年底)

---------------------------------------------------------------------------------------------------


INSERT INTO actPayVisa
(
    acmYear, acmNo, acpPayYear, acpPayNo, acvNo, acmNo1, acvNo1, acmNo2, acvNo2, acvSubNo, 
    acmNoPrv, acvPlanCode, acvOutlayYear, acvOutlayCode, acvBgtSourceCode, acvAccKind, acvBizCode, 
    acvPrePayFlag, acvVisaMoney, acvMoney, acvDateMemo, acvMemo, acvFinalKind, acvFinalDate, acvAdjustMoney, 
    acvTranID, acvTranBNo, acvTranDTime, acvTranUser, acvExchNo, acvPassMoney, acvPassAdjustMoney, inspect, 
    FK_VisaNo, FK_DetailNo, acvBgtDepCode, acvAccPayFlag, acvAccPayDate, acvPlanCateCode, acvCostKind, 
    acvWTranID, acvWTranBNo, acvWTranDTime, acvWTranUser, acvWExchNo, acvBgtKindSet, acvDesc, 
    acvPlanCodePN, acvOutlayCodePN, acpPayNoPrv, acvNextYearFlag, acvPrePayKind, acvMixPayGrpNo, 
    acpPayYear1, acvAutoTRFlag, acmNo1Prv, acvExchMakeDate, acvExchPassDate, acvShareRate, acvExchPassNo, 
    acvShouldPayFlag, acvBgtKindMoney, acvWExchMakeDate, acvWExchPassDate
)
SELECT
    E.tsbYear AS acmYear,-- Key
    E.tsbApplyNo AS acmNo, -- Key
    E.tsbYear AS acpPayYear, -- Key
    @acpPayNo AS acpPayNo, -- Key
    E.tsbApplySeq AS acvNo, -- Key
    @acmNo1 AS acmNo1, -- Key
    ( CASE WHEN @acmNo1 = E.tsbDecideSeq  THEN 1 ELSE E.tsbDecideSeq END ) AS acvNo1, -- Key
    E.tsbDecideSeq AS acmNo2, -- Key
    '1' AS acvNo2, -- Key
    ( CASE WHEN @acmNo1 = E.tsbDecideSeq  THEN 1 ELSE E.tsbDecideSeq END ) AS acvSubNo, -- Key
    E.tsbApplyNo AS acmNoPrv, -- Key
    E.tsbPlanCode AS acvPlanCode, 
    E.tsbOutlayYear AS acvOutlayYear, E.tsbOutlayCode AS acvOutlayCode, 
    E.tsbBgtSourceCode AS acvBgtSourceCode,
    '1'  AS acvAccKind, '' AS acvBizCode, 
    '0' AS acvPrePayFlag, NULL AS acvVisaMoney, 
    0 AS acvMoney, -- 金額！
    NULL AS acvDateMemo, 
    '結轉' AS acvMemo, 
    NULL AS acvFinalKind, NULL AS acvFinalDate, 
    (@tsbDecMoney - E.tsbEstimateMoney) AS acvAdjustMoney,  -- 調整金額（EX：核定100、估列70 => 要寫調整數30）
    NULL AS acvTranID, NULL AS acvTranBNo, NULL AS acvTranDTime, NULL AS acvTranUser, 
    NULL AS acvExchNo, NULL AS acvPassMoney, NULL AS acvPassAdjustMoney, NULL AS inspect, 
    E.FK_VisaNo AS FK_VisaNo, E.FK_DetailNo AS FK_DetailNo, 
    E.tsbBgtDepCode AS acvBgtDepCode, NULL AS acvAccPayFlag, 
    NULL AS acvAccPayDate, NULL AS acvPlanCateCode, NULL AS acvCostKind, 
    NULL AS acvWTranID, NULL AS acvWTranBNo, NULL AS acvWTranDTime, NULL AS acvWTranUser, 
    NULL AS acvWExchNo, NULL AS acvBgtKindSet, NULL AS acvDesc, 
    NULL AS acvPlanCodePN, NULL AS acvOutlayCodePN, NULL AS acpPayNoPrv, 
    NULL AS acvNextYearFlag, NULL AS acvPrePayKind, NULL AS acvMixPayGrpNo, 
    NULL AS acpPayYear1, NULL AS acvAutoTRFlag, NULL AS acmNo1Prv, NULL AS acvExchMakeDate, 
    NULL AS acvExchPassDate, NULL AS acvShareRate, NULL AS acvExchPassNo, NULL AS acvShouldPayFlag, 
    NULL AS acvBgtKindMoney, NULL AS acvWExchMakeDate, NULL AS acvWExchPassDate
FROM tsbEstimate E
WHERE E.tsbYear = @tsbYear 
    AND E.tsbApplyNo = @tsbApplyNo AND E.tsbApplySeq = @tsbApplySeq
    AND E.tsbDecideNo = @tsbDecideNo AND E.tsbDecideSeq = @tsbDecideSeq 
    AND E.tsbEstimateType = '1' -- 估列期間區分(0:年中、1:年底)

---------------------------------------------------------------------------------------------------

-- 最後要將 @tsbPayNoMapping 寫回該筆估列去。
UPDATE E SET E.tsbPayNoMapping = @acpPayNo
FROM tsbEstimate E
WHERE E.tsbYear = @tsbYear 
    AND E.tsbApplyNo = @tsbApplyNo AND E.tsbApplySeq = @tsbApplySeq
    AND E.tsbDecideNo = @tsbDecideNo AND E.tsbDecideSeq = @tsbDecideSeq 
    AND E.tsbEstimateType = '1' -- 估列期間區分(0:年中、1:年底)


";
            // Names here must match the @ variables used in the batch; @UserName appears only in
            // the actPay insert.
            System.Data.SqlClient.SqlParameter[] sqlParameter = new System.Data.SqlClient.SqlParameter[] 
            { 
                new System.Data.SqlClient.SqlParameter("@tsbYear", tsbYear),
                new System.Data.SqlClient.SqlParameter("@tsbApplyNo", tsbApplyNo),
                new System.Data.SqlClient.SqlParameter("@tsbApplySeq", tsbApplySeq), 
                new System.Data.SqlClient.SqlParameter("@tsbDecideNo", tsbDecideNo), 
                new System.Data.SqlClient.SqlParameter("@tsbDecideSeq", tsbDecideSeq), 
                new System.Data.SqlClient.SqlParameter("@UserName", UserName) 
            };
            // The whole string is sent as one command, so the variables declared at its top remain
            // in scope for both inserts and the update that follow.
            MyLibrary.DataBaseExt.SelectQueryData(sql, sqlParameter);
        }

        /// <summary>
        /// Undoes insertActData for the same five key values and must receive exactly the values
        /// that were used for the insert.
        /// </summary>
        public void deleteActData(int tsbYear, int tsbApplyNo, int tsbApplySeq, int tsbDecideNo, int tsbDecideSeq)
        {

            // @acmNo1 is recomputed the same way as in the insert, and @acpPayNo is read from
            // tsbPayNoMapping rather than allocated. If the mapping is NULL, the equality tests
            // match nothing and no row is deleted. The actPayVisa filter repeats the insert's CASE
            // for acvNo1 and acvSubNo (1 when acmNo1 equals the decide sequence, otherwise the
            // sequence), so if acmNo1 in tsbDecideDtl changes between insert and delete, the rows
            // no longer match.
            var sql = @"
-- Declare @tsbYear As Int
-- Set @tsbYear = 105
-- Declare @tsbApplyNo As Int
-- Set @tsbApplyNo = 9
-- Declare @tsbApplySeq As Int
-- Set @tsbApplySeq = 1
-- Declare @tsbDecideNo As Int
-- Set @tsbDecideNo = 1
-- Declare @tsbDecideSeq As Int
-- Set @tsbDecideSeq = 1

Declare @acmNo1 AS Int 
SET @acmNo1 = 
(
	SELECT TOP(1) ISNULL(acmNo1, tsbDecideSeq) AS acmNo1 FROM tsbDecideDtl  
	WHERE tsbYear = @tsbYear 
	AND tsbApplyNo = @tsbApplyNo AND tsbApplySeq = @tsbApplySeq
	AND tsbDecideNo = @tsbDecideNo AND tsbDecideSeq = @tsbDecideSeq 
);

Declare @acpPayNo AS Int 
SET @acpPayNo =
(
	SELECT tsbPayNoMapping FROM tsbEstimate E
    WHERE E.tsbYear = @tsbYear 
        AND E.tsbApplyNo = @tsbApplyNo AND E.tsbApplySeq = @tsbApplySeq
        AND E.tsbDecideNo = @tsbDecideNo AND E.tsbDecideSeq = @tsbDecideSeq 
        AND E.tsbEstimateType = '1' -- 估列期間區分(0:年中、1:年底)
);

---------------------------------------------------------------------------------------------------

DELETE FROM actPay
    WHERE acmYear = @tsbYear
        AND acmNo = @tsbApplyNo
        AND acpPayYear = @tsbYear
        AND acpPayNo = @acpPayNo
        AND acmNo1 = @acmNo1

---------------------------------------------------------------------------------------------------

DELETE FROM actPayVisa
    WHERE acmYear = @tsbYear
        AND acmNo = @tsbApplyNo
        AND acpPayYear = @tsbYear
        AND acpPayNo = @acpPayNo
        AND acvNo = @tsbApplySeq
        AND acmNo1 = @acmNo1
        AND acvNo1 = ( CASE WHEN @acmNo1 = @tsbDecideSeq  THEN 1 ELSE @tsbDecideSeq END )
        AND acmNo2 = @tsbDecideSeq
        AND acvNo2 = '1'
        AND acvSubNo = ( CASE WHEN @acmNo1 = @tsbDecideSeq  THEN 1 ELSE @tsbDecideSeq END )
        AND acmNoPrv = @tsbApplyNo

---------------------------------------------------------------------------------------------------

";
            // Unlike the insert, this binds no @UserName, because the batch does not record who
            // deleted the rows.
            System.Data.SqlClient.SqlParameter[] sqlParameter = new System.Data.SqlClient.SqlParameter[] 
            { 
                new System.Data.SqlClient.SqlParameter("@tsbYear", tsbYear),
                new System.Data.SqlClient.SqlParameter("@tsbApplyNo", tsbApplyNo),
                new System.Data.SqlClient.SqlParameter("@tsbApplySeq", tsbApplySeq), 
                new System.Data.SqlClient.SqlParameter("@tsbDecideNo", tsbDecideNo), 
                new System.Data.SqlClient.SqlParameter("@tsbDecideSeq", tsbDecideSeq) 
            };
            // Runs as one command so that @acmNo1 and @acpPayNo, set at the top of the batch, are
            // still defined for both DELETE statements.
            MyLibrary.DataBaseExt.SelectQueryData(sql, sqlParameter);
        }

    }

}
