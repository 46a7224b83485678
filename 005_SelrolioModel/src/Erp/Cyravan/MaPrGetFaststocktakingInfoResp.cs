/*
 * One counted line of a fast stocktaking sheet: FlowId within SheetNo, item, unit and factor, sale
 * price, size, CheckDate, the counted ActuralQty and the class id. Every value is a string, so the
 * count must be parsed.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetFaststocktakingInfoResp
    {
        public string FlowId { get; set; }

        public string SheetNo { get; set; }

        public string ItemId { get; set; }

        public string ItemName { get; set; }

        public string ItemSubno { get; set; }

        public string UnitFactor { get; set; }

        public string UnitNo { get; set; }

        public string SalePrice { get; set; }

        public string ItemSize { get; set; }

        public string CheckDate { get; set; }

        public string ActuralQty { get; set; }

        public string ItemClsId { get; set; }
    }
}
