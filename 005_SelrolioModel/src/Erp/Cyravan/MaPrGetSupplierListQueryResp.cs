namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 供应商查询列表
    /// </summary>
    public class MaPrGetSupplierListQueryResp
    {
        public string SupId { get; set; }

        public string SupName { get; set; }
    }
}
