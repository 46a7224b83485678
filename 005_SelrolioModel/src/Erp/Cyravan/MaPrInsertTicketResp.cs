namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存门票单返回信息
    /// </summary>
    public class MaPrInsertTicketResp
    {
        public string SheetNo { get; set; }
    }
}
