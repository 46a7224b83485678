/*
 * Plain holder for an item code, a bought count and an inner new price.
 */
using Selrolio.Model.Erp.PDA;
using Selrolio.Model;
using Selrolio.DI.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    public class Goods
    {
        public string ItemSubNo { get; set; }
        public int BuyCount { get; set; }
        public decimal InnerNewPrice { get; set; }
    }
}
