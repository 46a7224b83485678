namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 小程序订单信息请求
    /// </summary>
    public class MiniProgramRequest
    {
        public int CmdId { get; set; }

        public int CustId { get; set; }

        public string BranchNo { get; set; }

        public string OrderId { get; set; }

        public string sig { get; set; }
    }
}
