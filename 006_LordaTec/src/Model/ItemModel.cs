namespace LordaTec.Model
{
    /// <summary>
    /// 组合促销商品数量
    /// </summary>
    public class ItemModel
    {
        public string id { get; set; }
        public string barcode { get; set; }
        public double qty { get; set; }
        public double yuqty { get; set; }
    }
}
