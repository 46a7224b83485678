namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品库存查询请求
    /// </summary>
    public class ItemStockRequest
    {
        public string select_content { get; set; }

        public string branch_no { get; set; }

        public string access_token { get; set; }

        public string sig { get; set; }
    }
}
