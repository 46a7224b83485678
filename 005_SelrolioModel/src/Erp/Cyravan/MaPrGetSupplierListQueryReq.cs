namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询供应商列表请求
    /// </summary>
    public class MaPrGetSupplierListQueryReq : BaseReq
    {
        public string OperId { get; set; }
        public string QueryType { get; set; }
        public string SheetType { get; set; }
    }
}
