namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取销售退货单头请求
    /// </summary>
    public class MaPrGetSalesReturnInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
