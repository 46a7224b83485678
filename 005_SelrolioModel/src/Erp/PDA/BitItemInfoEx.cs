namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 促销设置商品扩展信息
    /// </summary>
    public class BitItemInfoEx
    {
        public string item_subno { get; set; }

        public string sx_flag { get; set; }

        public bool sx_type { get; set; }

        public string lifecycle_flag { get; set; }

        public decimal min_saleprice { get; set; }

        public string use_flag { get; set; }

        public string item_clsno { get; set; }

        public string item_size { get; set; }

        public bool enable_possale { get; set; }

        public string custgiving_flag { get; set; }
    }
}
