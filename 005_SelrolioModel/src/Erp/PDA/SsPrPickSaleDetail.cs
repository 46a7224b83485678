/*
 * Holds one item line of a pickup sale; prices, quantities and amounts are strings, so arithmetic
 * needs parsing first, and the orginal_ spelling is used.
 */
namespace Selrolio.Model.Erp.PDA
{
    //提货相关
    public class SsPrPickSaleDetail
    {
        public string flow_no { set; get; }
        public string item_no { set; get; }
        public string item_subno { set; get; }
        public string item_name { set; get; }
        public string orginal_price { set; get; }
        public string orginal_qty { set; get; }
        public string sub_amt { set; get; }
        public string item_size { set; get; }
        public string unit_no { set; get; }
    }
}
