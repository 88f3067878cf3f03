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
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int acmNo { get; set; }
    }

    public class actPlanApproval
    {
        [Key, Column(Order = 0)] public short acmYear { get; set; }
        [Key, Column(Order = 1)] public int plnTrlAppCode { get; set; }
        public short? codCodeVer { get; set; }
        public string plnTrlPlanCode { get; set; }
    }
    #endregion

    #region 代碼
    public class codActKidOutlayCode
    {
        [Key, Column(Order = 0)] public string acmKidNum { get; set; }
        [Key, Column(Order = 1)] public string acvOutlayCode { get; set; }
        [Key, Column(Order = 2)] public short acvOutlayYear { get; set; }
        [Key, Column(Order = 3)] public string SubKid { get; set; }
    }

    public class codActPayeeKind
    {
        [Key] public string pekCode { get; set; }
        public short pekLevel { get; set; }
    }

    public class codDepartName
    {
        [Key] public string dptCode { get; set; }
        public string dptName { get; set; }
        public string dptStopFlag { get; set; }
    }

    public class codDepBiz
    {
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string dpzBizCode { get; set; }
        [Key, Column(Order = 2)] public string dpzDepCode { get; set; }
    }

    public class codOutlayCode
    {
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string oulOutlayCode { get; set; }
        public string oulOutlayName { get; set; }
        public string oulStopFlag { get; set; }
        public short? oulLevel { get; set; }
        public short? oulLevelEnd { get; set; }
    }

    public class codPlanCode
    {
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string plnPlanCode { get; set; }
        public string plnPlanName { get; set; }
        public string plnStopFlag { get; set; }
        public short? plnLevel { get; set; }
        public short? plnLevelEnd { get; set; }
    }

    public class codRankName
    {
        [Key] public string rnkCode { get; set; }
    }

    public class codSubsidyCatName
    {
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string SubCatCode { get; set; }
        public string SubCatName { get; set; }
    }

    public class codSubsidyOutlay
    {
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
        [Key, Column(Order = 0)] public short codCodeVer { get; set; }
        [Key, Column(Order = 1)] public string plnTrlPlanCode { get; set; }
        public string plnTrlKind { get; set; }
    }
    #endregion

    #region 系統
    public class fileDetail
    {
        [Key, Column(Order = 0)] public string fimPK { get; set; }
        [Key, Column(Order = 1)] public int fidDNo { get; set; }
    }

    public class sysBaseUser
    {
        [Key] public int PK_usrNo { get; set; }
        public string usrAlias { get; set; }
        public string usrName { get; set; }
    }

    public class sysGroupData
    {
        [Key, Column(Order = 0)] public short PK_grpNo { get; set; }
        [Key, Column(Order = 1)] public string PK_mnuNo { get; set; }
    }

    public class sysMenuBase
    {
        [Key] public string PK_MnuNo { get; set; }
        public string mnuMode { get; set; }
    }

    public class sysUserPower
    {
        [Key, Column(Order = 0)] public short PK_usrNo { get; set; }
        [Key, Column(Order = 1)] public short PK_grpNo { get; set; }
    }
    #endregion

    #region 補(捐)助
    public class tsbCity
    {
        [Key] public string tsbCityID { get; set; }
        public string tsbCityName { get; set; }
    }

    public class tsbCityArea
    {
        [Key] public string tsbCityAreaNo { get; set; }
        public string tsbCityAreaName { get; set; }
    }

    public class tsbOpenEstimateSetting
    {
        [Key] public short tsbYear { get; set; }
    }

    public class tsbPayeeProperty
    {
        [Key] public string tsbPayeePropertyNo { get; set; }
        public string tsbPayeePropertyName { get; set; }
    }

    public class tsbPayeeRole
    {
        [Key] public string tsbPayeeRoleNo { get; set; }
        public string tsbPayeeRoleName { get; set; }
    }

    public class tsbPrePay
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 3)] public int tsbPrePayYear { get; set; }
        [Key, Column(Order = 4)] public int tsbPrePayNo { get; set; }
    }

    public class tsbApply
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        public short tsbBgtYear { get; set; }
        public string tsbApplyWordNum { get; set; }
        public string IsInterest { get; set; }
        public string tsbLastApplyWordNum { get; set; }
        public string tsbTrustSubsidyName { get; set; }
        public string tsbPlanCode { get; set; }
    }

    public class tsbApplyDtl
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        public decimal? tsbMoney { get; set; }
    }

    public class tsbDecide
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbDecideNo { get; set; }
        public string tsbWorkUnitNo { get; set; }
        public string tsbWorkUserNo { get; set; }
        public DateTime? tsbDecideDate { get; set; }
    }

    public class tsbDecideDtl
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        public decimal? tsbMoney { get; set; }
        public string tsbPayeeNo { get; set; }
        public short? tsbOutlayYear { get; set; }
        public string tsbOutlayCode { get; set; }
    }

    public class tsbEstimate
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbEstimateNo { get; set; }
        public string tsbEstimateType { get; set; }
        public decimal? tsbEstimateMoney { get; set; }
        public DateTime? tsbEstimateDate { get; set; }
    }

    public class tsbMemo
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbMemoNo { get; set; }
        public string tsbType { get; set; }
        public string tsbAliasNo { get; set; }
    }

    public class tsbPay
    {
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
        [Key] public string tsbPayeeNo { get; set; }
        public string tsbPayeeName { get; set; }
        public string tsbPayeeKind { get; set; }
        public string StopFlag { get; set; }
    }

    public class tsbPayOffset
    {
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
        public int tsbApplyNoEst { get; set; }
        public int tsbApplySeqEst { get; set; }
        public int tsbDecideNoEst { get; set; }
        public short tsbDecideSeqEst { get; set; }
    }

    public class tsbPrePayDtl
    {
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

    [Table("tsbRptInputData")]
    public class tsbRptInputDataM
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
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
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbUfCauseNo { get; set; }
        public string tsbType { get; set; }
    }

    public class tsbEstimateOverAgainst
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbEstimateNo { get; set; }
    }

    public class tsbficEntrustPara
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        public string tsbPassFlag { get; set; }
        public string tsbSetFlag { get; set; }
    }

    public class tsbficSubEntParaDtl
    {
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
        [Key, Column(Order = 5)] public int tsbDtlSeq { get; set; }
    }

    public class tsbficSubisdyPara
    {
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
        [Key, Column(Order = 0)] public short tsbYear { get; set; }
        [Key, Column(Order = 1)] public int tsbApplyNo { get; set; }
        [Key, Column(Order = 2)] public int tsbApplySeq { get; set; }
        [Key, Column(Order = 3)] public int tsbDecideNo { get; set; }
        [Key, Column(Order = 4)] public short tsbDecideSeq { get; set; }
    }
    #endregion
}
