using System;

/// <summary>
/// 概述: 表格-收據登錄編輯(已收明細)
/// </summary>
namespace ShareTable.Models
{
    /// <summary>
    /// ReceiptModifyGridModel 的摘要说明
    /// </summary>
    [Serializable]
    public class ReceiptModifyGridModel
    {
        //既有的欄位
        public string No { get; set; }//i, + 0, M + 0 
        public string OldStatus { get; set; }//O

        /// <summary>
        /// Every received-detail value here is text, including the sequence, money and date, so
        /// callers must parse them before arithmetic or comparison.
        /// </summary>
        public string tsbReceiveSeq { get; set; }//已收__ 收回次數
        public string tsbReceiveMoney { get; set; }//已收__ 本次收回數
        public string tsbReceiveDate { get; set; }//已收__ 收回日期
        public string tsbMemo { get; set; }//已收__ 備註
        public string tsbGroupNo { get; set; }//已收__ 隨案號碼
        public string tsbPayBackNo { get; set; }//已收__ 繳回書號碼
    }//ReceiptModifyGridModel
}//namespace
