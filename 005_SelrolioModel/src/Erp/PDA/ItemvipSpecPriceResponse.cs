/*
 * Item row with a vip price and a new price as strings, tied to a card number and vip name.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class ItemvipSpecPriceResponse
    {
        public string item_subno { get; set; }

        public string item_name { get; set; }

        public string vip_price { get; set; }

        public string new_price { get; set; }

        public string card_no { get; set; }

        public string vip_name { get; set; }
    }
}
