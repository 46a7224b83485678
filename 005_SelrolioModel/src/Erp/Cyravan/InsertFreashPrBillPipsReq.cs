namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调拨单参数
    /// </summary>
    public class InsertFreashPrBillPipsReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }

        /// <summary>单据状态</summary>
        public string billstatus { get; set; }
    }
}
