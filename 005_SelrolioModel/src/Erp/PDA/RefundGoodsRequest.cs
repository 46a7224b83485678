namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 退货单明细查询请求
    /// </summary>
    public class RefundGoodsRequest
    {
        public string SheetNo { get; set; }
    }
}
