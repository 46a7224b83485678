namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商查询请求
    /// </summary>
    public class ItemSupRequest
    {
        public string itemno { get; set; }

        public string branch_no { get; set; }

        public string sig { get; set; }
    }
}
