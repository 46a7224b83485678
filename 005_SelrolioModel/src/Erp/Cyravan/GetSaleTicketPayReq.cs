namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取销售单收款信息请求
    /// </summary>
    public class GetSaleTicketPayReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
