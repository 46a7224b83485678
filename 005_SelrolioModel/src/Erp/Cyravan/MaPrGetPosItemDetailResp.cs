/*
 * Result of a POS item lookup, with Ret and Msg carried in the same object as the item fields, so
 * both are read from one row.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPosItemDetailResp
    {
        public string Ret { get; set; }

        public string Msg { get; set; }

        public string ItemId { get; set; }

        public string ItemSubno { get; set; }

        public string ItemName { get; set; }

        public string UnitNo { get; set; }

        public string ItemSize { get; set; }

        public string OriginalPrice { get; set; }

        public string SalePrice { get; set; }

        public string SpecFlag { get; set; }

        public string SpecFlowId { get; set; }

        /// <summary>
        /// DeductRate, ActuralQty, ResAmt and MinSalePrice are decimals while OriginalPrice and
        /// SalePrice stay strings, so comparing a sale price with MinSalePrice needs a parse first.
        /// </summary>
        public decimal DeductRate { get; set; }

        public string ResItem { get; set; }

        public decimal ActuralQty { get; set; }

        public decimal ResAmt { get; set; }

        public decimal MinSalePrice { get; set; }

        public string ItemClsId { get; set; }

        public string IsDiscout { get; set; }
        
        public string PosDiscount { get; set; }
    }
}
