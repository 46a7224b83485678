/*
 * Order summary row for a supplier and branch, with decimal amount and quantity and string SaleWay
 * and ApproveFlag values.
 */
namespace Selrolio.Model.Erp.Other
{
    public class OrderInfo
    {

        public string SupNo { get; set; }

        public string BranchNo { get; set; }

        public string BranchName { get; set; }

        public decimal Amt { get; set; }

        public decimal Qty { get; set; }

        public string SaleWay { get; set; }

        public string ApproveFlag { get; set; }

        public string GBranchNo { get; set; }
    }
}
