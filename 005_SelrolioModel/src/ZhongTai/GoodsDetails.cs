namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台订单商品明细
    /// </summary>
    public class GoodsDetails
    {
        public string brandCode { get; set; }
        public string goodsCode { get; set; }
        public int goodsId { get; set; }
        public string goodsName { get; set; }
        public int price { get; set; }
        public decimal quantity { get; set; }
        public string upc { get; set; }
        public int? couponDeductionMoney { get; set; }
        public int? salePrice { get; set; }
        public int? discount { get; set; }
        public string goodTypeId { get; set; }
        public int integration { get; set; }
        public int isCalScore { get; set; }
        public decimal integral { get; set; }
        public int payMoney { get; set; }
        public string scatType { get; set; }
        public int specDeductionMoney { get; set; }
        public int isSpecProduct { get; set; }
    }
}
