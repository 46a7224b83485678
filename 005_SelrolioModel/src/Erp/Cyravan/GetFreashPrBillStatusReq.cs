namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 判断调拨单是否正在生成物流单参数
    /// </summary>
    public class GetFreashPrBillStatusReq : BaseReq
    {
        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }
    }
}
