/*
 * Report query filter: data type, supplier, branch and date range as strings, with page size and
 * current page as integers.
 */
namespace Selrolio.Model.Erp.Other
{
    public class SupplyRepotModel
    {
        public string DataType { get; set; }
        public string SupplierId { get; set; }
        public string BranchId { get; set; }
        public string StartDate { get; set; }

        public string EndDate { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
}
