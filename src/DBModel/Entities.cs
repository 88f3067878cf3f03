/*
 * Entity classes for the model: each property stands for a column, and the [Key] properties,
 * ordered by Column Order, form each primary key. Nullable types mark columns that may hold NULL,
 * and a non-nullable property cannot be loaded from a NULL column. The DAO queries join these
 * classes through anonymous-type keys, which only compile when both sides have the same property
 * types. That is why year and number types must be matched, or cast, across tables.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DBModel
{
    // 資料表對應的實體類別: only the columns that the DAO classes use, plus each table's key
    // ([Key] with its Column order). Tables and columns are those of schema.sql.

    #region 會計
    public class actMain
    {
        /// <summary>
        /// Every part of a composite key carries Column(Order), because EF6 cannot order the key
        /// without it; DbSet.Find takes the values in this order, here year then number.
        /// </summary>
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
    }

    /// <summary>
    /// Keyed by four parts that begin with the same two as actMain's key (acmYear, acmNo), then
    /// acpPayYear and acpPayNo.
    /// </summary>
    public class actPay
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
        [Key, Column(Order = 2)] public short acpPayYear { get; set; }
        [Key, Column(Order = 3)] public short acpPayNo { get; set; }
        /// <summary>
        /// Month and day are separate nullable shorts rather than a date, so either can be empty on
        /// its own.
        /// </summary>
        public short? acpPayMonth { get; set; }
        public short? acpPayDay { get; set; }
        public string acpPayKind { get; set; }
        public string acpBgtUnitNo { get; set; }
        public DateTime? acpMarkDate { get; set; }
        public string acpTeaCode { get; set; }
        public string acpMarkUnitNo { get; set; }
        public string acpMarkUnitSubNo { get; set; }
        public string acpMarkUserNo { get; set; }
        /// <summary>
        /// The amounts in this class are nullable decimals, so a total over them needs a default
        /// for null, as DBConver.ToDecimal gives 0.
        /// </summary>
        public decimal? acpMoney { get; set; }
        public string acpMemo { get; set; }
        public decimal? acpDtlMoney { get; set; }
        public short? acpPayCnt { get; set; }
        public string acpProdVisaKind { get; set; }
        public string acpGroupNo { get; set; }
        public DateTime? acpCreateDTime { get; set; }
        public string acpCreateUser { get; set; }
        public DateTime? acpModifyDTime { get; set; }
        public string acpModifyUser { get; set; }
        public string acpPassFlag { get; set; }
        public DateTime? acpPassDate { get; set; }
        public decimal? acpPassMoney { get; set; }
        public string acpPassBat { get; set; }
        public string acpPassMemo { get; set; }
        public DateTime? acpPassDTime { get; set; }
        public string acpPassUser { get; set; }
        public decimal? acpBasePrice { get; set; }
        /// <summary>
        /// acmNo1 is a nullable int here, while actPayVisa keys a column of the same name as a
        /// non-nullable short, so a join between them must convert one side.
        /// </summary>
        public int? acmNo1 { get; set; }
        public string acpPayName { get; set; }
        public DateTime? acmDate { get; set; }
        public string acpUnitPassFlag { get; set; }
        public DateTime? acpUnitPassDate { get; set; }
        public DateTime? acpUnitPassDTime { get; set; }
        public string acpUnitPassUser { get; set; }
        public decimal? acpUnitPassMoney { get; set; }
        public string acpUnitPassMemo { get; set; }
        /// <summary>
        /// FK_VisaNo is a plain nullable column; no navigation property or [ForeignKey] is
        /// declared, so any query must join on it explicitly.
        /// </summary>
        public int? FK_VisaNo { get; set; }
        public string acpAutoPrePayFlag { get; set; }
        public string acpEtcPayment { get; set; }
        public string acpSubMemo { get; set; }
        public string acpReadyFlag { get; set; }
        public DateTime? acpUserModifyDTime { get; set; }
        public short? acpPayHour { get; set; }
        public DateTime? acpReturnDate { get; set; }
        public DateTime? acpPrePayDate { get; set; }
        public string acpEtcPayWordNum { get; set; }
        public short? acpPayNo_Old { get; set; }
        public string acpBatchMemo { get; set; }
        public short? acpPayNoPrv { get; set; }
        public string acpProcessType { get; set; }
        public string acmAutoPrePayFlag { get; set; }
        public string acpDirectPay { get; set; }
        public string acpPrePayName { get; set; }
        public string acpAutoShouldPayFlag { get; set; }
        public string acpIsAudit { get; set; }
    }

    /// <summary>
    /// Uses actPay's four key parts plus acpPayNo1 as a fifth, and maps only acpMoney besides the
    /// key.
    /// </summary>
    public class actPay1
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
        [Key, Column(Order = 2)] public short acpPayYear { get; set; }
        [Key, Column(Order = 3)] public short acpPayNo { get; set; }
        [Key, Column(Order = 4)] public short acpPayNo1 { get; set; }
        public decimal? acpMoney { get; set; }
    }

    /// <summary>
    /// Ten-part key: actPay's four parts, then acvNo and five more shorts through acvSubNo. All ten
    /// values are needed to address a single row.
    /// </summary>
    public class actPayVisa
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
        [Key, Column(Order = 2)] public short acpPayYear { get; set; }
        [Key, Column(Order = 3)] public short acpPayNo { get; set; }
        [Key, Column(Order = 4)] public short acvNo { get; set; }
        /// <summary>
        /// A non-nullable key part: a new object that never sets it carries 0 here.
        /// </summary>
        [Key, Column(Order = 5)] public short acmNo1 { get; set; }
        [Key, Column(Order = 6)] public short acvNo1 { get; set; }
        [Key, Column(Order = 7)] public short acmNo2 { get; set; }
        [Key, Column(Order = 8)] public short acvNo2 { get; set; }
        [Key, Column(Order = 9)] public short acvSubNo { get; set; }
        public int? acmNoPrv { get; set; }
        public string acvPlanCode { get; set; }
        public short? acvOutlayYear { get; set; }
        public string acvOutlayCode { get; set; }
        public string acvBgtSourceCode { get; set; }
        public string acvAccKind { get; set; }
        public string acvBizCode { get; set; }
        public string acvPrePayFlag { get; set; }
        /// <summary>
        /// acvVisaMoney, acvMoney, acvAdjustMoney and the two pass amounts are separate nullable
        /// columns; the model derives none of them from another.
        /// </summary>
        public decimal? acvVisaMoney { get; set; }
        public decimal? acvMoney { get; set; }
        public DateTime? acvDateMemo { get; set; }
        public string acvMemo { get; set; }
        public string acvFinalKind { get; set; }
        public DateTime? acvFinalDate { get; set; }
        public decimal? acvAdjustMoney { get; set; }
        public string acvTranID { get; set; }
        public string acvTranBNo { get; set; }
        public DateTime? acvTranDTime { get; set; }
        public string acvTranUser { get; set; }
        public string acvExchNo { get; set; }
        public decimal? acvPassMoney { get; set; }
        public decimal? acvPassAdjustMoney { get; set; }
        public string inspect { get; set; }
        public int? FK_VisaNo { get; set; }
        public int? FK_DetailNo { get; set; }
        public string acvBgtDepCode { get; set; }
        public string acvAccPayFlag { get; set; }
        public DateTime? acvAccPayDate { get; set; }
        public string acvPlanCateCode { get; set; }
        public string acvCostKind { get; set; }
        public string acvWTranID { get; set; }
        public string acvWTranBNo { get; set; }
        public DateTime? acvWTranDTime { get; set; }
        public string acvWTranUser { get; set; }
        public string acvWExchNo { get; set; }
        public string acvBgtKindSet { get; set; }
        public string acvDesc { get; set; }
        public string acvPlanCodePN { get; set; }
        public string acvOutlayCodePN { get; set; }
        public short? acpPayNoPrv { get; set; }
        public string acvNextYearFlag { get; set; }
        public string acvPrePayKind { get; set; }
        public string acvMixPayGrpNo { get; set; }
        public short? acpPayYear1 { get; set; }
        public string acvAutoTRFlag { get; set; }
        public short? acmNo1Prv { get; set; }
        public DateTime? acvExchMakeDate { get; set; }
        public DateTime? acvExchPassDate { get; set; }
        public decimal? acvShareRate { get; set; }
        public string acvExchPassNo { get; set; }
        public string acvShouldPayFlag { get; set; }
        public decimal? acvBgtKindMoney { get; set; }
    }

    /// <summary>
    /// Twelve-part key: actPay1's five parts, then the remaining six of actPayVisa's parts, ending
    /// with acvSubNo1. Its columns lack several of actPayVisa's, such as acvDateMemo,
    /// acvNextYearFlag, acvShareRate and acvAccPayFlag, so copying between the two cannot fill
    /// every property.
    /// </summary>
    public class actPayVisa1
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
        [Key, Column(Order = 2)] public short acpPayYear { get; set; }
        [Key, Column(Order = 3)] public short acpPayNo { get; set; }
        [Key, Column(Order = 4)] public short acpPayNo1 { get; set; }
        [Key, Column(Order = 5)] public short acvNo { get; set; }
        [Key, Column(Order = 6)] public short acmNo1 { get; set; }
        [Key, Column(Order = 7)] public short acvNo1 { get; set; }
        [Key, Column(Order = 8)] public short acmNo2 { get; set; }
        [Key, Column(Order = 9)] public short acvNo2 { get; set; }
        [Key, Column(Order = 10)] public short acvSubNo { get; set; }
        [Key, Column(Order = 11)] public short acvSubNo1 { get; set; }
        public int? acmNoPrv { get; set; }
        public string acvPlanCode { get; set; }
        public short? acvOutlayYear { get; set; }
        public string acvOutlayCode { get; set; }
        public string acvBgtSourceCode { get; set; }
        public string acvAccKind { get; set; }
        public string acvBizCode { get; set; }
        public string acvPrePayFlag { get; set; }
        public decimal? acvVisaMoney { get; set; }
        public decimal? acvMoney { get; set; }
        public string acvMemo { get; set; }
        public string acvFinalKind { get; set; }
        public DateTime? acvFinalDate { get; set; }
        public decimal? acvAdjustMoney { get; set; }
        public string acvTranID { get; set; }
        public string acvTranBNo { get; set; }
        public DateTime? acvTranDTime { get; set; }
        public string acvTranUser { get; set; }
        public string acvExchNo { get; set; }
        public decimal? acvPassMoney { get; set; }
        public decimal? acvPassAdjustMoney { get; set; }
        public string inspect { get; set; }
        public int? FK_VisaNo { get; set; }
        public int? FK_DetailNo { get; set; }
        public string acvBgtDepCode { get; set; }
        public string acvPlanCateCode { get; set; }
        public string acvCostKind { get; set; }
        public string acvWTranID { get; set; }
        public string acvWTranBNo { get; set; }
        public DateTime? acvWTranDTime { get; set; }
        public string acvWTranUser { get; set; }
        public string acvWExchNo { get; set; }
        public string acvBgtKindSet { get; set; }
        public string acvDesc { get; set; }
        public string acvPlanCodePN { get; set; }
        public string acvOutlayCodePN { get; set; }
        public short? acpPayNoPrv { get; set; }
        public string acvPrePayKind { get; set; }
        public string acvMixPayGrpNo { get; set; }
        public short? acpPayYear1 { get; set; }
        public string acvAutoTRFlag { get; set; }
        public short? acmNo1Prv { get; set; }
        public DateTime? acvExchMakeDate { get; set; }
        public DateTime? acvExchPassDate { get; set; }
        public string acvExchPassNo { get; set; }
        public decimal? acvBgtKindMoney { get; set; }
    }

    /// <summary>
    /// All three key parts are int, including aceYear, unlike the short years of the other
    /// accounting classes, so a join against a short year needs a cast.
    /// </summary>
    public class actPayeeDtl
    {
        [Key, Column(Order = 0)] public int aceYear { get; set; }
        [Key, Column(Order = 1)] public int aceNo { get; set; }
        [Key, Column(Order = 2)] public int acdNo { get; set; }
    }

    public class actVisa
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
        [Key, Column(Order = 2)] public int acvNo { get; set; }
    }

    /// <summary>
    /// Has the same key shape as actPayeeDtl (aceYear, aceNo, acdNo, all int) and adds acnSourKeys
    /// as text.
    /// </summary>
    public class ZTempActPayeeDtlSelect
    {
        [Key, Column(Order = 0)] public int aceYear { get; set; }
        [Key, Column(Order = 1)] public int aceNo { get; set; }
        [Key, Column(Order = 2)] public int acdNo { get; set; }
        public string acnSourKeys { get; set; }
    }

    /// <summary>
    /// Keyed by year and plnTrlAppCode. codCodeVer and plnTrlPlanCode are nullable plain columns
    /// that line up with codTrlPlanCode's two key parts. Joining them needs the other side cast to
    /// short?, as DecideLineQuery does with (short?)o.codCodeVer.
    /// </summary>
    public class actPlanApproval
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int plnTrlAppCode { get; set; }
        public short? codCodeVer { get; set; }
        public string plnTrlPlanCode { get; set; }
        public string plnTrlAppName { get; set; }
        public string appTrlCountry { get; set; }
        public string appTrlCity { get; set; }
        public DateTime? appTrlSDate { get; set; }
        public DateTime? appTrlEDate { get; set; }
        public decimal? appTrlBudget { get; set; }
        public DateTime? plnModifyDate { get; set; }
        public string plnModifyPrjNo { get; set; }
        public string plnModifyFlag { get; set; }
        public string appTrlContent { get; set; }
        public string ptdTrlCause { get; set; }
        public DateTime? ptdTrlRPTDate { get; set; }
        public string ptdTrlRecomItem { get; set; }
        public string ptdTrlAdoptionItem { get; set; }
        public string ptdTrlNoAdoptionItem { get; set; }
        public string ptdTrlDiscussItem { get; set; }
        public string ptdTrlMemo { get; set; }
        public string ptdOverdueCause { get; set; }
        public DateTime? codModifyDTime { get; set; }
        public string codModifyUser { get; set; }
    }
    #endregion

    #region 預算
    /// <summary>
    /// Only the two-part key is mapped, so queries on this class can test for or count rows but can
    /// read no other column.
    /// </summary>
    public class bgtBudget
    {
        [Key, Column(Order = 0)] public short bgtYear { get; set; }
        [Key, Column(Order = 1)] public int bgtNo { get; set; }
    }

    public class bgtBudgetSet
    {
        [Key, Column(Order = 0)] public short bgsYear { get; set; }
        [Key, Column(Order = 1)] public int bgsNo { get; set; }
    }

    /// <summary>
    /// bgtTrlAppCode is an int?, while actPlanApproval.plnTrlAppCode is a non-nullable int, so a
    /// join between them must cast the key side to int?.
    /// </summary>
    public class bgtTrlBudget
    {
        [Key, Column(Order = 0)] public short bgtYear { get; set; }
        [Key, Column(Order = 1)] public int bgtNo { get; set; }
        public int? bgtTrlAppCode { get; set; }
    }

    public class bgtTrlBudgetSet
    {
        [Key, Column(Order = 0)] public short bgsYear { get; set; }
        [Key, Column(Order = 1)] public int bgsNo { get; set; }
    }
    #endregion

    #region 差勤
    /// <summary>
    /// Has a single text key, Absence_No, and maps no other column.
    /// </summary>
    public class RelActTrlData
    {
        [Key] public string Absence_No { get; set; }
    }

    /// <summary>
    /// 加班資料檢視 (a view on SQL Server).
    /// </summary>
    public class vw_OTData
    {
        /// <summary>
        /// EF needs a key even on a view, so 加班單號 is declared as one; a tracked query returns rows
        /// that repeat a key value as the same entity object.
        /// </summary>
        [Key] public string 加班單號 { get; set; }
        public string 已結報 { get; set; }
        public string 部門名稱 { get; set; }
        public string 薪資代碼 { get; set; }
        public string 員工姓名 { get; set; }
        public int? 加班年月 { get; set; }
        public int? 加班總時數 { get; set; }
        /// <summary>
        /// 加班費總和 is a nullable decimal and 加班總時數 a nullable int, so sums over either need a default
        /// for null.
        /// </summary>
        public decimal? 加班費總和 { get; set; }
        public string 加班事由 { get; set; }
    }

    public class Z_TrlDataMain
    {
        /// <summary>
        /// The key is the text acpTrlAbsenceNo, while acpTrlYear is a non-nullable short, so a row
        /// with a NULL year cannot be loaded.
        /// </summary>
        [Key] public string acpTrlAbsenceNo { get; set; }
        public short acpTrlYear { get; set; }
        public string acpTrlKind { get; set; }
        public DateTime? acpTrlSDate { get; set; }
        public DateTime? acpTrlEDate { get; set; }
        public string acpTrlEmpCode { get; set; }
        public string acpTrlEmpName { get; set; }
        public string acpTrlDepName { get; set; }
    }
    #endregion

    #region 代碼
    public class codActKidOutlayCode
    {
        /// <summary>
        /// Four-part key of three texts and a short, in the order acmKidNum, acvOutlayCode,
        /// acvOutlayYear, SubKid; Find takes its values in that order.
        /// </summary>
        [Key, Column(Order = 0)] public string acmKidNum { get; set; }
        [Key, Column(Order = 1)] public string acvOutlayCode { get; set; }
        [Key, Column(Order = 2)] public short acvOutlayYear { get; set; }
        [Key, Column(Order = 3)] public string SubKid { get; set; }
    }

    public class codActPayeeKind
    {
        /// <summary>
        /// pekLevel is non-nullable, so each row needs a level.
        /// </summary>
        [Key] public string pekCode { get; set; }
        public short pekLevel { get; set; }
    }

    public class codDepartName
    {
        /// <summary>
        /// DecideLineQuery matches tsbDecide.tsbWorkUnitNo against dptCode to get dptName. It does
        /// not test dptStopFlag, so stopped units still supply names.
        /// </summary>
        [Key] public string dptCode { get; set; }
        public string dptName { get; set; }
        public string dptStopFlag { get; set; }
    }

    public class codDepBiz
    {
        /// <summary>
        /// Three-part key led by codCodeVer, so the same business and department pair can appear
        /// once in each code version.
        /// </summary>
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string dpzBizCode { get; set; }
        [Key, Column(Order = 2)] public string dpzDepCode { get; set; }
    }

    public class codOutlayCode
    {
        /// <summary>
        /// codCodeVer is non-nullable while tsbDecideDtl.tsbOutlayYear is short?, so
        /// DecideLineQuery casts this side to short? to give both join keys one type. A line with
        /// outlay year 100 and code X matches the row (100, X); a line with a null year matches no
        /// row, and its outlay name stays empty.
        /// </summary>
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string oulOutlayCode { get; set; }
        public string oulOutlayName { get; set; }
        public string oulStopFlag { get; set; }
        public short? oulLevel { get; set; }
        public short? oulLevelEnd { get; set; }
    }

    public class codPlanCode
    {
        /// <summary>
        /// DecideLineQuery matches (tsbApply.tsbBgtYear, tsbApply.tsbPlanCode) against (codCodeVer,
        /// plnPlanCode). Both years are non-nullable shorts, so no cast is needed; a plan missing
        /// in that version leaves tsbPlanName empty.
        /// </summary>
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string plnPlanCode { get; set; }
        public string plnPlanName { get; set; }
        public string plnStopFlag { get; set; }
        public short? plnLevel { get; set; }
        public short? plnLevelEnd { get; set; }
    }

    public class codRankName
    {
        /// <summary>
        /// Has a single text key, rnkCode, and maps no other column.
        /// </summary>
        [Key] public string rnkCode { get; set; }
    }

    public class codSubsidyCatName
    {
        /// <summary>
        /// Keyed by version and SubCatCode, so one category code appears once in each version.
        /// </summary>
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string SubCatCode { get; set; }
        public string SubCatName { get; set; }
    }

    public class codSubsidyOutlay
    {
        /// <summary>
        /// Three-part key, one row per category and outlay code in each version, whose first two
        /// parts are codSubsidyCatName's key.
        /// </summary>
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string SubCatCode { get; set; }
        [Key, Column(Order = 2)] public string OutlayCode { get; set; }
    }

    public class codTrlKind
    {
        [Key] public string codTrlKindCode { get; set; }
    }

    public class codTrlMember
    {
        /// <summary>
        /// The key starts with actPlanApproval's two parts and adds ctmNo, so one approval can have
        /// any number of member rows told apart by ctmNo.
        /// </summary>
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int plnTrlAppCode { get; set; }
        [Key, Column(Order = 2)] public int ctmNo { get; set; }
        public string ctmDelegateFlag { get; set; }
        public string ctmPayUnitNo { get; set; }
        public string ctmPayUnitName { get; set; }
        public string ctmPayUserNo { get; set; }
        public string ctmPayUserName { get; set; }
        public string ctmUnitName { get; set; }
        public string ctmUserName { get; set; }
        public string ctmUserTitle { get; set; }
    }

    public class codTrlPlanCode
    {
        /// <summary>
        /// Keyed by version and plnTrlPlanCode; plnTrlKind is plain text, with no relation to
        /// codTrlKind declared.
        /// </summary>
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string plnTrlPlanCode { get; set; }
        public string plnTrlKind { get; set; }
    }
    #endregion

    #region 系統
    public class fileDetail
    {
        /// <summary>
        /// Composite key of the text fimPK and the int fidDNo, so one fimPK value can have several
        /// detail numbers.
        /// </summary>
        [Key, Column(Order = 0)] public string fimPK { get; set; }
        [Key, Column(Order = 1)] public int fidDNo { get; set; }
    }

    public class sysBaseUser
    {
        /// <summary>
        /// A single int key; the example program sets it from getNewNo before Add. tsbInspectDAO
        /// matches the decided line's work user number against usrAlias, not PK_usrNo.
        /// </summary>
        [Key] public int PK_usrNo { get; set; }
        public string usrAlias { get; set; }
        public string usrName { get; set; }
    }

    public class sysGroupData
    {
        /// <summary>
        /// Composite key of a short group number and a text menu number.
        /// </summary>
        [Key, Column(Order = 0)] public short PK_grpNo { get; set; }
        [Key, Column(Order = 1)] public string PK_mnuNo { get; set; }
    }

    public class sysMenuBase
    {
        /// <summary>
        /// Has a single text key; mnuMode is plain text.
        /// </summary>
        [Key] public string PK_MnuNo { get; set; }
        public string mnuMode { get; set; }
    }

    public class sysUserPower
    {
        /// <summary>
        /// PK_usrNo is a short here but an int in sysBaseUser, so a join between the two must widen
        /// this side to int.
        /// </summary>
        [Key, Column(Order = 0)] public short PK_usrNo { get; set; }
        [Key, Column(Order = 1)] public short PK_grpNo { get; set; }
    }
    #endregion

    #region 補(捐)助
    public class tsbCity
    {
        /// <summary>
        /// tsbCityID is the text key, so the example's IDs A and B must stay distinct.
        /// </summary>
        [Key] public string tsbCityID { get; set; }
        public string tsbCityName { get; set; }
    }

    public class tsbCityArea
    {
        /// <summary>
        /// Has a single text key with its name beside it; the example looks rows up by
        /// tsbCityAreaNo.
        /// </summary>
        [Key] public string tsbCityAreaNo { get; set; }
        public string tsbCityAreaName { get; set; }
    }

    public class tsbOpenEstimateSetting
    {
        /// <summary>
        /// The key is a year alone, so the table holds at most one row per year.
        /// </summary>
        [Key] public short tsbYear { get; set; }
    }

    public class tsbPayeeProperty
    {
        /// <summary>
        /// A text key with its name, mapped as a code-and-name pair.
        /// </summary>
        [Key] public string tsbPayeePropertyNo { get; set; }
        public string tsbPayeePropertyName { get; set; }
    }

    public class tsbPayeeRole
    {
        /// <summary>
        /// A text key with its name, in the same shape as tsbPayeeProperty.
        /// </summary>
        [Key] public string tsbPayeeRoleNo { get; set; }
        public string tsbPayeeRoleName { get; set; }
    }

    public class tsbPrePay
    {
        /// <summary>
        /// Five-part key without tsbApplySeq or tsbDecideSeq: year, apply number, decide number,
        /// then prepay year and number. tsbPrePayYear is an int while tsbYear is a short.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 3)] public int tsbPrePayYear { get; set; }
        [Key, Column(Order = 4)] public int tsbPrePayNo { get; set; }
    }

    public class tsbApply
    {
        /// <summary>
        /// (tsbYear, tsbApplyNo) is the prefix that every case table in this region begins its key
        /// with.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        /// <summary>
        /// tsbBgtYear, not tsbYear, selects the codPlanCode version in DecideLineQuery.
        /// </summary>
        public short tsbBgtYear { get; set; }
        public string tsbApplyWordNum { get; set; }
        public string IsInterest { get; set; }
        public string tsbLastApplyWordNum { get; set; }
        public string tsbTrustSubsidyName { get; set; }
        public string tsbPlanCode { get; set; }
    }

    public class tsbApplyDtl
    {
        /// <summary>
        /// EndCarryOverDAO joins decided lines to this table on these three parts.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        public decimal? tsbMoney { get; set; }
    }

    public class tsbDecide
    {
        /// <summary>
        /// The key has no tsbApplySeq, so one decision row is shared by the decided lines of every
        /// application seq under the same decide number.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbDecideNo { get; set; }
        /// <summary>
        /// These two texts are matched against codDepartName.dptCode and, in tsbInspectDAO,
        /// sysBaseUser.usrAlias.
        /// </summary>
        public string tsbWorkUnitNo { get; set; }
        public string tsbWorkUserNo { get; set; }
        public DateTime? tsbDecideDate { get; set; }
    }

    public class tsbDecideDtl
    {
        /// <summary>
        /// This five-part case key, in this order, is what the list DAOs join on and what Search
        /// sorts by. Search reads the parts with typed selectors, so the types short, int, int,
        /// int, short must not change.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        /// <summary>
        /// The four columns below are nullable, and DecideLineQuery left-joins the payee and outlay
        /// code on them, so a line still lists without them.
        /// </summary>
        public decimal? tsbMoney { get; set; }
        public string tsbPayeeNo { get; set; }
        public short? tsbOutlayYear { get; set; }
        public string tsbOutlayCode { get; set; }
    }

    public class tsbEstimate
    {
        /// <summary>
        /// The key is the case key plus tsbEstimateNo, so one decided line can have several
        /// estimates; CarryOverDAO lists each type "1" estimate as its own row.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbEstimateNo { get; set; }
        /// <summary>
        /// Compared as text with "1" in CarryOverDAO, so a value stored as a number would not
        /// match.
        /// </summary>
        public string tsbEstimateType { get; set; }
        public decimal? tsbEstimateMoney { get; set; }
        public DateTime? tsbEstimateDate { get; set; }
    }

    public class tsbMemo
    {
        /// <summary>
        /// Composite key of year and tsbMemoNo; tsbType and tsbAliasNo are plain text.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbMemoNo { get; set; }
        public string tsbType { get; set; }
        public string tsbAliasNo { get; set; }
    }

    public class tsbPay
    {
        /// <summary>
        /// Five-part key like tsbPrePay's, with pay year and number in place of the prepay ones;
        /// tsbPayYear is an int.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 3)] public int tsbPayYear { get; set; }
        [Key, Column(Order = 4)] public int tsbPayNo { get; set; }
        public string tsbPassFlag { get; set; }
        public string tsbPassUser { get; set; }
        public DateTime? tsbPassDTime { get; set; }
    }

    public class tsbPayDtl
    {
        /// <summary>
        /// Case key plus tsbPayYear and tsbPayNo, so one decided line can have a row for each
        /// payment; tsbFee is kept apart from tsbMoney.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbPayYear { get; set; }
        [Key, Column(Order = 6)] public int tsbPayNo { get; set; }
        public decimal? tsbMoney { get; set; }
        public decimal? tsbFee { get; set; }
    }

    public class tsbPayee
    {
        /// <summary>
        /// DecideLineQuery left-joins on tsbPayeeNo and does not test StopFlag, so stopped payees
        /// still supply names.
        /// </summary>
        [Key] public string tsbPayeeNo { get; set; }
        public string tsbPayeeName { get; set; }
        public string tsbPayeeKind { get; set; }
        public string StopFlag { get; set; }
    }

    public class tsbPayOffset
    {
        /// <summary>
        /// Ten-part key: the case key, tsbEstimateNo, then prepay year and number and pay year and
        /// number. Every part must be set, since none is nullable.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbEstimateNo { get; set; }
        [Key, Column(Order = 6)] public int tsbPrePayYear { get; set; }
        [Key, Column(Order = 7)] public int tsbPrePayNo { get; set; }
        [Key, Column(Order = 8)] public int tsbPayYear { get; set; }
        [Key, Column(Order = 9)] public int tsbPayNo { get; set; }
        /// <summary>
        /// These four columns are non-nullable, so a row where any of them is NULL cannot be
        /// loaded.
        /// </summary>
        public int tsbApplyNoEst { get; set; }
        public int tsbApplySeqEst { get; set; }
        public int tsbDecideNoEst { get; set; }
        public short tsbDecideSeqEst { get; set; }
    }

    public class tsbPrePayDtl
    {
        /// <summary>
        /// CarryOverDAO sums tsbMoney over every row sharing the first five parts. For example,
        /// prepay numbers 1 and 2 with 300 and 200 give 500.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbPrePayYear { get; set; }
        [Key, Column(Order = 6)] public int tsbPrePayNo { get; set; }
        public decimal? tsbMoney { get; set; }
    }

    public class tsbReceipt
    {
        /// <summary>
        /// tsbPrePayYear and tsbPayYear are shorts here but ints in tsbPrePayDtl, tsbPay and
        /// tsbPayDtl, so joins across them need a cast to one type.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public short tsbPrePayYear { get; set; }
        [Key, Column(Order = 6)] public int tsbPrePayNo { get; set; }
        [Key, Column(Order = 7)] public short tsbPayYear { get; set; }
        [Key, Column(Order = 8)] public int tsbPayNo { get; set; }
        [Key, Column(Order = 9)] public short tsbReceiveSeq { get; set; }
        public string tsbKind { get; set; }
        public decimal? tsbReceiveMoney { get; set; }
    }

    /// <summary>
    /// [Table] maps this class to tsbRptInputData; without the attribute EF would look for the
    /// table under its naming convention.
    /// </summary>
    [Table("tsbRptInputData")]
    public class tsbRptInputDataM
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        /// <summary>
        /// All eight non-key columns are non-nullable decimals and DateTimes, so every row must
        /// fill them, and an unset date on a new object carries DateTime.MinValue.
        /// </summary>
        public decimal tsbOtherNumTot { get; set; }
        public decimal tsbSelfNum { get; set; }
        public DateTime tsbPeriodStart { get; set; }
        public DateTime tsbPeriodEnd { get; set; }
        public DateTime tsbExpFinishDate { get; set; }
        public DateTime tsbRealFinishDate { get; set; }
        public DateTime tsbStartDate { get; set; }
        public DateTime tsbEndDate { get; set; }
    }

    public class tsbTransfer
    {
        /// <summary>
        /// Keyed by the new case's five parts. The old side has only year and apply number, so
        /// several new lines can point at one old application.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbNewYear { get; set; }
        [Key, Column(Order = 1)] public int tsbNewApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbNewApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbNewDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbNewDecideSeq { get; set; }
        public short tsbOldYear { get; set; }
        public int tsbOldApplyNo { get; set; }
        public string tsbKind { get; set; }
    }

    public class tsbUnfinishCause
    {
        /// <summary>
        /// Composite key of year and tsbUfCauseNo; tsbType is plain text.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbUfCauseNo { get; set; }
        public string tsbType { get; set; }
    }

    public class tsbEstimateOverAgainst
    {
        /// <summary>
        /// The six-part key matches tsbEstimate's in order and types, which lets
        /// tsbEstimateOverAgainstDAO join the two on all six parts.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbEstimateNo { get; set; }
    }

    public class tsbficEntrustPara
    {
        /// <summary>
        /// The key is exactly the case key, so there is at most one parameter row per decided line.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        /// <summary>
        /// Both flags are nullable text and are copied to the list unchanged.
        /// </summary>
        public string tsbPassFlag { get; set; }
        public string tsbSetFlag { get; set; }
    }

    public class tsbficSubEntParaDtl
    {
        /// <summary>
        /// The case key plus tsbDtlSeq, so one decided line can have any number of detail rows.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbDtlSeq { get; set; }
    }

    public class tsbficSubisdyPara
    {
        /// <summary>
        /// Same key and columns as tsbficEntrustPara: at most one row per decided line, each with
        /// two text flags.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        public string tsbPassFlag { get; set; }
        public string tsbSetFlag { get; set; }
    }

    public class tsbInspect
    {
        /// <summary>
        /// Only the case key is mapped, so the inspection list takes every field it shows from the
        /// decided line.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
    }

    /// <summary>
    /// 查核資料檢視 (a view on SQL Server).
    /// </summary>
    public class vw_InspectData
    {
        /// <summary>
        /// The view is given the case key, since EF needs a key; a tracked query returns rows that
        /// repeat all five parts as one entity.
        /// </summary>
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
    }
    #endregion
}
