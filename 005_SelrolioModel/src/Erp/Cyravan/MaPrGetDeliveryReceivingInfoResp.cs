/*
 * One line of a delivery receiving sheet, identified by FlowId within SheetNo. It repeats the
 * item, unit, price, quantity and SubAmt fields of MaPrGetDeliveryInfoResp and adds OldQty,
 * OldFlowId, FreshFlag, Pcs and PsSpec. Every value is a string, so quantities and prices must be
 * parsed before use.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetDeliveryReceivingInfoResp
    {
        public string FlowId { get; set; }

        public string SheetNo { get; set; }

        public string ItemId { get; set; }

        public string ItemName { get; set; }

        public string ItemSubno { get; set; }

        public string UnitFactor { get; set; }

        public string UnitNo { get; set; }

        public string ActuralPrice { get; set; }

        public string ActuralQty { get; set; }

        public string SubAmt { get; set; }

        public string SalePrice { get; set; }

        public string ItemSize { get; set; }

        public string OldQty { get; set; }

        public string OldFlowId { get; set; }

        public string FreshFlag { get; set; }

        public string Pcs { get; set; }

        public string PsSpec { get; set; }

    }
}
