using System;

namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销单明细
    /// </summary>
    public class PromotionDetail
    {
        public int PromId { get; set; }
        public string PromotionNo { get; set; }
        public string voucher_no { get; set; }
        public string price_type { get; set; }
        public string flow_id { get; set; }
        public string group_no { get; set; }
        public int sn { get; set; }
        public string branch_id { get; set; }
        public string branch_no { get; set; }
        public string TBranch { get; set; }
        public string item_subno { get; set; }
        public int item_id { get; set; }
        public decimal buy_qty { get; set; }
        public decimal new_saleprice { get; set; }
        public string discount_type { get; set; }
        public decimal discount { get; set; }
        public string other_flag { get; set; }
        public decimal Onebuy_qty { get; set; }
        public decimal Total_buyqty { get; set; }
        public decimal sold_qty { get; set; }
        public int Spec_jf { get; set; }
        public int Deduct_jf { get; set; }
        public decimal Full_amt { get; set; }
        public decimal Deduct_amt { get; set; }
        public int Dm_times { get; set; }
        public DateTime Instart_date { get; set; }
        public DateTime Inend_date { get; set; }
        public DateTime outstart_date { get; set; }
        public DateTime outend_date { get; set; }
        public DateTime begin_date { get; set; }
        public DateTime end_date { get; set; }
        public DateTime begin_time { get; set; }
        public DateTime end_time { get; set; }
        public bool week_flag { get; set; }
        public bool week_flag1 { get; set; }
        public bool week_flag2 { get; set; }
        public bool week_flag3 { get; set; }
        public bool week_flag4 { get; set; }
        public bool week_flag5 { get; set; }
        public bool week_flag6 { get; set; }
        public bool week_flag7 { get; set; }
        public string type_id { get; set; }
        public string company_id { get; set; }
        public string status_flag { get; set; }
        public string shop_range { get; set; }
        public string sales_channel { get; set; }
        public decimal num { get; set; }
        public string sdefine4 { get; set; }
        public string limit_flag { get; set; }
        public decimal sa_qty { get; set; }
        public decimal sa_qty_need { get; set; }
        public decimal sa_amt { get; set; }
        public decimal sa_amt_need { get; set; }
        public decimal qty_need { get; set; }
        public decimal amt_need { get; set; }
        public decimal disc_start_amt { get; set; }
        public int exc_order { get; set; }
        public string is_gift { get; set; }
        public string key_c { get; set; }
        public string sdefine3 { get; set; }
        public decimal methodpriceper { get; set; }
        public decimal methodpriceamt { get; set; }
        public decimal nomem_discount { get; set; }
        public decimal min_price { get; set; }
        public decimal min_discount { get; set; }
        public decimal vip_discount { get; set; }
        public decimal mem_discount { get; set; }
    }
}
