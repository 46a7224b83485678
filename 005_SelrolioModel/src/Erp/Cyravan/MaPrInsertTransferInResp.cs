namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调入单返回信息
    /// </summary>
    public class MaPrInsertTransferInResp
    {
        public string SheetNo { get; set; }
    }
}
