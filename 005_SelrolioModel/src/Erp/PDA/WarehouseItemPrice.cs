namespace Selrolio.Model.Erp.PDA
{
    //通过门店获取商品扫描显示的价格信息
    public class WarehouseItemPrice
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string item_no { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// 商品条形码
        /// </summary>
        public string item_subno { get; set; }
        /// <summary>
        /// 商品单位
        /// </summary>
        public string unit_no { get; set; }
    }
}
