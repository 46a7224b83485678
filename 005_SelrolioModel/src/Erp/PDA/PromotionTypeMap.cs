/*
 * PromotionBuyMap records a promotion type with its price and the quantity bought, while
 * PromotionTypeMap holds the same type and price with a MaxBuyCount limit; both keep the
 * ____13AAmt and ____13AItemPrice values as given.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class PromotionBuyMap
    {
        public string PromotionType { get; set; }

        public decimal SalePrice { get; set; }

        /// <summary>
        /// 购买数量
        /// </summary>
        public decimal BuyCount { get; set; }

        public decimal ____13AAmt { get; set; }

        public decimal ____13AItemPrice { get; set; }
    }

    public class PromotionTypeMap
    {
        public string PromotionType { get; set; }

        public decimal SalePrice { get; set; }

        public decimal MaxBuyCount { get; set; }

        public decimal ____13AAmt { get; set; }

        public decimal ____13AItemPrice { get; set; }
    }
}
