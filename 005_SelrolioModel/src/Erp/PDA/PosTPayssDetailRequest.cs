namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 零售支付明细 pos_t_payss_detail
    /// </summary>
    public class PosTPayssDetailRequest
    {
        public string sheet_no { get; set; }

        public string flow_id { get; set; }

        public string pay_way { get; set; }

        public decimal? pay_amt { get; set; }

        public string coin_no { get; set; }

        public string sell_way { get; set; }

        public string trade_no { get; set; }

        public string free_flag { get; set; }

        public string vip_no { get; set; }

        public decimal? UserAmount { get; set; }

        public decimal? PlatformDiscountAmount { get; set; }

        public string PlatformDiscountAmountDesc { get; set; }

        public decimal? ShopAmount { get; set; }

        public decimal? ShopDiscountAmount { get; set; }

        public string ShopDiscountAmountDesc { get; set; }

        public string ReduceApplyItemSubNos { get; set; }
    }
}
