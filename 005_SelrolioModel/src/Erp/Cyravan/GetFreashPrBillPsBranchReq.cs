namespace Selrolio.Model.Erp.Cyravan
{ 
    /// <summary>
    /// 获取批发门店列表参数
    /// </summary>
    public class GetFreashPrBillPsBranchReq : BaseReq
    {
        /// <summary>操作员</summary>
        public string OperId { get; set; }
    }
}
