using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批量商品资料（含促销明细信息）
    /// </summary>
    public class BitItemInfoEx1
    {
        public int item_id { get; set; }

        public string item_subno { get; set; }

        public string sx_flag { get; set; }

        public bool sx_type { get; set; }

        public string lifecycle_flag { get; set; }

        public decimal min_saleprice { get; set; }

        public string use_flag { get; set; }

        public string item_clsno { get; set; }

        public string item_size { get; set; }

        public bool enable_possale { get; set; }

        public int item_brand { get; set; }

        public decimal Qty { get; set; }

        public decimal ConvertFactor { get; set; }

        public decimal ItemPrice { get; set; }

        public string SpecilPriceMsg { get; set; }

        public PromotionDetail PromotionDetail1 { get; set; }

        public List<SpecDetailBak> ListSpecDetailBak { get; set; }

        public List<PromotionDetail> PromotionSheetNoObj { get; set; } = new List<PromotionDetail>();

        public string ItemKey { get; set; }

        public int Count { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal NoMemberDiscount { get; set; }

        public decimal MinPrice { get; set; }

        public decimal MinDiscount { get; set; }

        public string BonusPoint { get; set; }

        public int Clsid { get; set; }

        public decimal MemDiscount { get; set; }

        public decimal MemberDiscount { get; set; }

        public decimal UnitPriceAmt { get; set; }
    }
}
