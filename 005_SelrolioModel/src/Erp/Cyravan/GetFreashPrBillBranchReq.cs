namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查看物流门店配置参数
    /// </summary>
    public class GetFreashPrBillBranchReq : BaseReq
    {
        /// <summary>开始日期</summary>
        public string StartDate { get; set; }

        /// <summary>结束日期</summary>
        public string EndDate { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }
    }
}
