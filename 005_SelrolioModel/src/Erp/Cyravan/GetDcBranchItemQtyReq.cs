namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询DC及门店商品库存请求
    /// </summary>
    public class GetDcBranchItemQtyReq : BaseReq
    {
        /// <summary>门店编码</summary>
        public string DbranchNo { get; set; }
        
        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }
    }
}
