namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取未生成周期报表的物流单
    /// </summary>
    public class GetFreashPrBillCpReportBillReq : BaseReq
    {
        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }
    }
}
