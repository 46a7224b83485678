namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取DB状态
    /// </summary>
    public class GetDBReq : BaseReq
    {
        /// <summary>客户编码</summary>
        public string CustId { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }
    }
}
