/*
 * Stock and price row for one item at one branch; the quantities and the price arrive as strings,
 * and only order_qty is numeric, defaulting to zero.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class ItemStockReponse
    {
        public string item_no { get; set; }

        public string stock_qty { get; set; }

        public string branch_no { get; set; }

        public string item_name { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public string sale_price { get; set; }

        public string kp_stock_qty { get; set; }

        public decimal order_qty { get; set; }
    }
}
