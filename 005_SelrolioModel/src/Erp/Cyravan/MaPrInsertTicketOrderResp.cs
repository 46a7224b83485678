namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存门票订单返回信息
    /// </summary>
    public class MaPrInsertTicketOrderResp
    {
        public string SheetNo { get; set; }
    }
}
