namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 审核库存单据请求
    /// </summary>
    public class StockApproveBillReq : BaseReq
    {
        public string OperId { get; set; }
        public string SheetNo { get; set; }
    }
}
