namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取采购订单数据参数
    /// </summary>
    public class GetFreashPrBillPurchaseOrderReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }
    }
}
