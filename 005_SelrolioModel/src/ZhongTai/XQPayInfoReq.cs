namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 享钱支付信息请求
    /// </summary>
    public class XQPayInfoReq
    {
        public string AppToXiangQianOrderNo { get; set; }
        public string BranchNo { get; set; }
        public int CustId { get; set; }
        public string Flag { get; set; }
        public string XddBranchNo { get; set; }
    }
}
