/*
 * One priced line, identified by FlowId within SheetNo, with the item and subno, and SpecFlag with
 * SpecFlowId.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemDetailPreResp
    {
        public string SheetNo { get; set; }

        public string FlowId { get; set; }

        public string ItemId { get; set; }

        public string ItemSubno { get; set; }

        /// <summary>
        /// Prices, quantity, amount and DeductRate are decimals here, unlike most rows in this
        /// namespace, so they arrive already numeric.
        /// </summary>
        public decimal OriginalPrice { get; set; }

        public decimal SalePrice { get; set; }

        public decimal ActuralQty { get; set; }

        public decimal SubAmt { get; set; }

        public decimal DeductRate { get; set; }

        public string SpecFlag { get; set; }

        public string SpecFlowId { get; set; }
    }
}
