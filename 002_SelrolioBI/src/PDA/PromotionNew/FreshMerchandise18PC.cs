/*
 * Base of the 18-character pricing step that runs after barcode parsing. Create returns
 * FreshMerchandise18PCN when pos_18sxprc_nochg is "1" and FreshMerchandise18PCY otherwise, giving
 * it the log channel and the SaleOrderDI. Each subclass decides how ItemPrice, ResPrice and the
 * special price end up.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 18位生鲜条码的打折\特价处理
    /// </summary>
    public abstract class FreshMerchandise18PC
    {
        protected SysLogChannel _sysLogChannel;

        protected SaleOrderDI _saleOrderDI = null;

        public abstract void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj);

        public static FreshMerchandise18PC Create(SysLogChannel sysLogChannel)
        {
            FreshMerchandise18PC freshMerchandise18PC = null;

            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            if (saleOrderDI.GetSystSystem("pos_18sxprc_nochg") == "1")
            {
                freshMerchandise18PC = new FreshMerchandise18PCN();
            }
            else
            {
                freshMerchandise18PC = new FreshMerchandise18PCY();
            }

            freshMerchandise18PC._sysLogChannel = sysLogChannel;
            freshMerchandise18PC._saleOrderDI = saleOrderDI;
            return freshMerchandise18PC;
        }
    }
}
