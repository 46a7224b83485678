namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取调入单信息请求
    /// </summary>
    public class MaPrGetTransferinInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
