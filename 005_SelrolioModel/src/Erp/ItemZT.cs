namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 中台所需商品信息
    /// </summary>
    public class ItemZT
    {
        public string item_id { get; set; }
        public string item_name { get; set; }
        public string brandCode { get; set; }
        public string sx_flag { get; set; }
    }
}
