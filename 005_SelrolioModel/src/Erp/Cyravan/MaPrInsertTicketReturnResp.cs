namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存小票退货单返回信息
    /// </summary>
    public class MaPrInsertTicketReturnResp
    {
        public string SheetNo { get; set; }
    }
}
