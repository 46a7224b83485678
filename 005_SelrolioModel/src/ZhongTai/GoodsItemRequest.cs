namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台预核销购物车商品
    /// </summary>
    public class GoodsItemRequest
    {
        public int goodsId { get; set; }

        public string goodsCode { get; set; }

        public string goodsName { get; set; }

        public string brandCode { get; set; }

        public string upc { get; set; }

        public string goodTypeId { get; set; }

        public int price { get; set; }

        public int? salePrice { get; set; }

        public decimal quantity { get; set; }
    }
}
