namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存调出单返回信息
    /// </summary>
    public class MaPrInsertTransferOutResp
    {
        public string SheetNo { get; set; }
    }
}
