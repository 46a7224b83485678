namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取物流单列表参数
    /// </summary>
    public class GetFreashPrBillReq : BaseReq
    {
        /// <summary>开始日期</summary>
        public string StartDate { get; set; }

        /// <summary>结束日期</summary>
        public string EndDate { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }
    }
}
