/*
 * Holds special-price rule rows. PosTspecPriceNew is a full rule row with prices, quantity limits,
 * points, deduction amounts, date windows and weekday flags. PosTspecPriceNew1 is a slim price
 * row, and PosTspecPriceNewMJ adds an amt_check flag to the full row.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// DateTime fields read as DateTime.MinValue and numeric ones as zero when a source omits them,
    /// so check for MinValue before comparing a date against a window.
    /// </summary>
    public class PosTspecPriceNew
    {
        public int flow_id { get; set; }

        public int item_id { get; set; }

        public string item_subno { get; set; }

        public string item_unit { get; set; }

        public int unit_factor { get; set; }

        public string price_type { get; set; }

        public string voucher_no { get; set; }

        public int gn { get; set; }

        public int sn { get; set; }

        public int branch_id { get; set; }

        public decimal old_saleprice { get; set; }

        public decimal new_saleprice { get; set; }

        public decimal old_inprice { get; set; }

        public decimal new_inprice { get; set; }

        public decimal discount { get; set; }

        public decimal buy_qty { get; set; }

        public decimal Total_buyqty { get; set; }

        public decimal Onebuy_qty { get; set; }

        public int Dm_times { get; set; }

        public decimal Deduct_jf { get; set; }

        public decimal Spec_jf { get; set; }

        public int Deduct_rate { get; set; }

        public decimal Full_amt { get; set; }

        public decimal Deduct_amt { get; set; }

        public DateTime outstart_date { get; set; }

        public DateTime outend_date { get; set; }

        public DateTime Instart_date { get; set; }

        public DateTime Inend_date { get; set; }

        public decimal sold_qty { get; set; }

        public int week_flag { get; set; }

        public int week_flag1 { get; set; }

        public int week_flag2 { get; set; }

        public int week_flag3 { get; set; }

        public int week_flag4 { get; set; }

        public int week_flag5 { get; set; }

        public int week_flag6 { get; set; }

        public int week_flag7 { get; set; }

        public string discount_type { get; set; }

        public string item_subno1 { get; set; }

        public string other_flag { get; set; }

        public string memo { get; set; }       
    }
    /// <summary>
    /// Unlike the full row, flow_id and deduct_rate are strings here and the quantity limits use
    /// lower-case names, so values copied between the two need conversion.
    /// </summary>
    public class PosTspecPriceNew1
    {
        public decimal new_saleprice { get; set; }
        public string spec_flag { get; set; }
        public string flow_id { get; set; }
        public string deduct_rate { get; set; }

        public decimal onebuy_qty { get; set; }

        public decimal total_buyqty { get; set; }       
        
        public decimal buy_qty { get; set; }

      
    }

    /// <summary>
    /// Inherits every field of PosTspecPriceNew, so an instance can be passed wherever that type is
    /// expected.
    /// </summary>
    public class PosTspecPriceNewMJ : PosTspecPriceNew
    {
        public bool amt_check { get; set; }
    }
}
