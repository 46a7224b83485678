namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取调出单原始单列表请求
    /// </summary>
    public class MaPrGetTransferoutOrilistReq : BaseReq
    {
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public string OperId { get; set; }
    }
}
