/*
 * Handles ordinary merchandise. It keeps the scanned code unchanged and hands price comparison to
 * a GeneralMerchandiseAmtQty created on each call.
 */
namespace Selrolio.BI.PDA.Promotion
{
    public class GeneralMerchandise: MerchandiseBase
    {
        public override void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
            GeneralMerchandiseAmtQty.Create(_sysLogChannel).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }

        public override void GetRealItemSubNo(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
}
