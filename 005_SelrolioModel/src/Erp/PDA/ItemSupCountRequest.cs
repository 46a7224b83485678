namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商数量查询请求
    /// </summary>
    public class ItemSupCountRequest
    {
        public string branch_no { get; set; }

        public string sig { get; set; }
    }
}
