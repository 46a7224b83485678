namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取调出单信息请求
    /// </summary>
    public class MaPrGetTransferoutInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
