namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取物流物流单明细参数
    /// </summary>
    public class GetFreashPrBillPrDetailReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }
    }
}
