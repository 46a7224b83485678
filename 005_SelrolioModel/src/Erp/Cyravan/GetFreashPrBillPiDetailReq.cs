namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取物流调拨单明细参数
    /// </summary>
    public class GetFreashPrBillPiDetailReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>商品编号</summary>
        public string ItemId { get; set; }
    }
}
