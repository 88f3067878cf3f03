using System;

/// <summary>
/// 概述: 表格-收據登錄
/// </summary>
namespace ShareTable.Models
{
       /// <summary>
       /// ReceiptGridModel 的摘要说明
       /// </summary>
    [Serializable]
    public class ReceiptGridModel
    {
        /// <summary>
        /// Year is Int16, so it holds at most 32767, while the prepay and pay years below are
        /// Int32.
        /// </summary>
        public Int16 tsbYear { get; set; } //年度        
        public Int32 tsbApplyNo { get; set; } //核定編號        
        public Int32 tsbApplySeq { get; set; } //核定序號        
        public string tsbApplyWordNum { get; set; } //修改前文號        
        public string tsbLastApplyWordNum { get; set; } //原始文號        
        public Int32 tsbDecideNo { get; set; } //決行檔號
        public Int16 tsbDecideSeq { get; set; } //決行序號        
        public string tsbKind { get; set; } //補(捐)助辦理區分        
        public Int32 tsbPrePayYear { get; set; } //預收年度        
        public Int32 tsbPrePayNo { get; set; } //預收傳票        
        public Int32 tsbPayYear { get; set; } //付款年度        
        public Int32 tsbPayNo { get; set; } //付款傳票        
        public string plnPlanCode { get; set; } //計畫碼        
        public string plnPlanName { get; set; } //計畫碼名稱        
        public string oulOutlayCode { get; set; } //用途別        
        public string oulOutlayName { get; set; } //用途別名稱        
        public string tsbTrustSubsidyName { get; set; } //補(捐)助名稱        
        public string tsbPayeeNo { get; set; } //付款對象(代號)        
        public string tsbPayeeName { get; set; } //付款對象(中文名字)        
        /// <summary>
        /// PrePayMoney and tsbPreMoney carry the same label but are separate properties, so each
        /// must be filled and read on its own.
        /// </summary>
        public Decimal PrePayMoney { get; set; } //預付金額        
        public Decimal PayMoney { get; set; } //付款金額        
        public Decimal ReceiptMoney { get; set; } //應收回本次金額
        public Decimal tsbPreMoney { get; set; } //預付金額        
        /// <summary>
        /// Nullable, so a row can have no receive date at all; readers must handle null before
        /// formatting.
        /// </summary>
        public DateTime? tsbReceiveDate { get; set; } //收回日期        
        /// <summary>
        /// Decimal keeps balances exact, with no binary rounding of currency.
        /// </summary>
        public Decimal PrePayBalance { get; set; } //預收餘額        
    }
}
