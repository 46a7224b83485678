/*
 * Item detail reply made of string and decimal fields. Two properties adjust their values on read:
 * item_size turns a literal "null" text into an empty string, and count falls back to "1" when no
 * sale quantity is set.
 */
using System;

namespace Selrolio.Model.Erp.Other
{
    public class SsPrGetItemDetail
    {
        private string _item_size;
        public string ret { get; set; }
        public string msg { get; set; }
        public string item_no { get; set; }
        public string item_subno { get; set; }
        public string item_name { get; set; }
        public string unit_no { get; set; }
        public string item_size
        {
            get
            {
                // Only a non-blank stored value is compared, and the comparison ignores case.
                // "NULL" or "Null" yield "", while null, "" or spaces come back unchanged.
                if (!string.IsNullOrWhiteSpace(_item_size) && _item_size.ToLower() == "null")
                {
                    return "";
                }
                else
                {
                    return _item_size;
                }
            }
            set
            {
                _item_size = value;
            }
        }

        public string source_price { get; set; }

        public decimal sale_price { get; set; }

        public string spec_flag { get; set; }

        public string spec_flowid { get; set; }

        public decimal deduct_rate { get; set; }

        public string res_item { get; set; }

        public decimal sale_qty { get; set; }

        public decimal res_amt { get; set; }

        //最低售价
        public decimal min_saleprice { get; set; }

        public string count {
            get {
                // A sale_qty of 0, which is also its default, gives "1". Otherwise the decimal's
                // own text is used, so 2.50 gives "2.50". Values assigned to count are not stored.
                if (sale_qty == 0)
                {
                    return "1";
                }
                else {
                    return sale_qty+"";
                }
            }
            set
            {

            }
        }

        public string IsDiscout { get; set; }


    }
}
