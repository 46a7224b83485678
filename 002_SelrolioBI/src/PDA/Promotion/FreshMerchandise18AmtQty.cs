using System;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise18AmtQty : MerchandiseAmtQty
    {
        public decimal FirstFiveChars { get; set; }

        public decimal LastFiveChars { get; set; }

        public static FreshMerchandise18AmtQty Create(SysLogChannel sysLogChannel,string ItemSubNo)
        {
            FreshMerchandise18AmtQty churrasqueiras = null;
            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            var pos_plu_freshno18 = saleOrderDI.GetSystSystem("pos_plu_freshno18"); 
            switch (pos_plu_freshno18)
            {
                case "A":
                    churrasqueiras = new FreshMerchandise18AQA();
                    break;
                case "B":
                    churrasqueiras = new FreshMerchandise18AQB();
                    break;
                case "C":
                    churrasqueiras = new FreshMerchandise18AQC();
                    break;
                case "D":
                    churrasqueiras = new FreshMerchandise18AQD();
                    break;

                default:
                    throw new InvalidOperationException("pos_plu_freshno18 must be A, B, C or D.");
            }
            churrasqueiras._sysLogChannel = sysLogChannel;
            churrasqueiras._saleOrderDI = saleOrderDI;
            churrasqueiras.FirstFiveChars = decimal.Parse(ItemSubNo.Substring(7, 5));
            churrasqueiras.LastFiveChars = decimal.Parse(ItemSubNo.Substring(12, 5));
            return churrasqueiras;
        }

        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
        }

        public void ReCalcuAmtQty(FreshMerchandise18 obj)
        {
            CompareWithVipPrice(obj);
            var o = FreshMerchandise18PC.Create(_sysLogChannel);
            if(o is FreshMerchandise18PCN)
            {
                obj.IsNotToGetPCPrice = true;
            }
            o.ComparePriceAndAssignLowestPriceToItemPrice(obj);
        }
    }
}
