/*
 * An id and name pair for one PifaPriceClass entry.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetCustomerPifaPriceClassListResp
    {
        public string PifaPriceClassId { get; set; }
        public string PifaPriceClassName { get; set; }
    }
}
