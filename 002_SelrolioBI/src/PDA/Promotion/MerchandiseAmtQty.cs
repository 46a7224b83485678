/*
 * Provides the price-comparison strategies for fresh items. The base class holds the shared
 * dependencies, the member-price comparison and the copying of special-price details. Subclasses
 * decide the final price: FreshMerchandise5AmtQty handles FreshMerchandise5, and
 * FreshMerchandise13AmtQty with its A variant derives amount and quantity from the 13-character
 * code. Create methods set the dependencies and must be used instead of the constructors.
 */
using System.Linq;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    public class MerchandiseAmtQty
    {
        /// <summary>
        /// 子类需要用到的变量
        /// </summary>
        protected SysLogChannel _sysLogChannel;
        protected SaleOrderDI _saleOrderDI;


        /// <summary>
        /// 与会员价比较
        /// </summary>
        /// <param name="obj"></param>
        public void CompareWithVipPrice(MerchandiseBase obj)
        {
            // ItemPrice is lowered to the member price only for YhFlag "1" and only when VipPrice
            // is strictly lower; equal prices leave ItemPrice unchanged.
            if (obj.YhFlag == "1")
            {
                //会员价
                obj.GetVipPrice(obj.SaleWay);
                if (obj.VipPrice < obj.ItemPrice)
                {
                    obj.ItemPrice = obj.VipPrice;
                }
            }
        }

        /// <summary>
        /// 给特价对象属性赋值
        /// </summary>
        /// <param name="obj"></param>
        public void GetSpecialPriceDetailInfoFromDatebase(MerchandiseBase obj)
        {
            // Requires PosTspecPriceNew to be non-null. Unlike
            // FreshMerchandise18PCY.SetSpecialPrice, this helper does not set Count.
            obj.SpecFlagId = obj.PosTspecPriceNew.flow_id;
            obj.SpecPrice = obj.PosTspecPriceNew.new_saleprice;

            obj.SpecFlag = obj.PosTspecPriceNew.spec_flag;
            obj.FlowId = obj.PosTspecPriceNew.flow_id;
            obj.DeductRate = obj.PosTspecPriceNew.deduct_rate;
        }

    }

    public class FreshMerchandise5AmtQty : MerchandiseAmtQty
    {
        public static FreshMerchandise5AmtQty Create(SysLogChannel sysLogChannel)
        {
            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            return new FreshMerchandise5AmtQty()
            {
                _sysLogChannel = sysLogChannel,
                _saleOrderDI = saleOrderDI
            };
        }


        /// <summary>
        /// The member price is applied first, so the special price must beat the possibly lowered
        /// ItemPrice. With ItemPrice 10 and VipPrice 9, a special of 8 gives SpecPrice 8, while a
        /// special of 9.5 gives 9. Only SpecPrice is written, not ResPrice.
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise5 obj)
        {
            //与会员价比较,获取较优价格
            CompareWithVipPrice(obj);

            //获取特价单      
            decimal resPrice = obj.ItemPrice;
            if (obj.PosTspecPriceNew != null)
            {
                if (obj.PosTspecPriceNew.new_saleprice > 0m && obj.PosTspecPriceNew.new_saleprice < obj.ItemPrice)
                {
                    GetSpecialPriceDetailInfoFromDatebase(obj);
                    resPrice = obj.SpecPrice;
                }
            }

            obj.SpecPrice = resPrice;
        }
    }

    public class FreshMerchandise13AmtQty : MerchandiseAmtQty
    {
        public decimal FirstFiveChars { get; set; }

        public virtual void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {

        }

        /// <summary>
        /// Picks variant A when "pos_plu_freshno13" is "A" and variant B otherwise.
        /// </summary>
        public static FreshMerchandise13AmtQty Create(SysLogChannel sysLogChannel, string ItemSubNo)
        {
            FreshMerchandise13AmtQty result = null;

            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            if (saleOrderDI.GetSystSystem("pos_plu_freshno13") == "A")
            {
                result = new FreshMerchandise13AmtQtyA();             
            }
            else
            {
                result = new FreshMerchandise13AmtQtyB();             
            }
              
            result._sysLogChannel = sysLogChannel;
            result._saleOrderDI = saleOrderDI;
            // Reads the five characters from index 7 to 11 as a number. The code must be at least
            // 12 characters long and numeric there, otherwise Substring or decimal.Parse throws.
            // "01234" at those positions gives 1234.
            result.FirstFiveChars = decimal.Parse(ItemSubNo.Substring(7, 5));                 

            return result;
        }



        /// <summary>
        /// 与特价比较
        /// </summary>
        /// <param name="obj"></param>
        public void CompareWithPosTspecPriceNewPrice(FreshMerchandise13 obj)
        {
            decimal resPrice = obj.ItemPrice;
            // Like the FreshMerchandise5 comparison, but gated by VilidateExt, and it writes the
            // result to ResPrice as well as SpecPrice.
            if (obj.PosTspecPriceNew != null && VilidateExt(obj.PosTspecPriceNew.spec_flag))
            {
                if (obj.PosTspecPriceNew.new_saleprice > 0m && obj.PosTspecPriceNew.new_saleprice < resPrice)
                {
                    GetSpecialPriceDetailInfoFromDatebase(obj);
                    resPrice = obj.SpecPrice;
                }
            }
            obj.SpecPrice = resPrice;
            obj.ResPrice = resPrice;
        }

        public virtual bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }

    public class FreshMerchandise13AmtQtyA : FreshMerchandise13AmtQty
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise13 obj)
        {
            // The amount comes from the code digits scaled by the scale precision, for example
            // 1234 / 100 = 12.34. PluFreshAmt must already be set to a nonzero value.
            obj.ResAmt = FirstFiveChars / obj.PluFreshAmt;
            obj.Is13A = true;

            decimal miniPrice = obj.ItemPrice;

            obj.GetNoMemberSpecialPrice();
            if (obj.PosTspecPriceNewList != null)
            {
                // A special is taken only if some list entry is positive and below ItemPrice. Then
                // the first entry with the lowest positive price wins, so ties go to AA, then BD,
                // then DA.
                if (obj.PosTspecPriceNewList.Where(r => r.new_saleprice > 0m && r.new_saleprice < miniPrice).FirstOrDefault() != null)
                {
                    PosTspecPriceNew1 posTspecPriceNew = obj.PosTspecPriceNewList.First(r => r.new_saleprice == obj.PosTspecPriceNewList.Where(s => s.new_saleprice > 0m).Min(s => s.new_saleprice));
                    obj.SpecPrice = posTspecPriceNew.new_saleprice;
                    obj.SpecFlag = posTspecPriceNew.spec_flag;
                    obj.FlowId = posTspecPriceNew.flow_id;
                    obj.DeductRate = posTspecPriceNew.deduct_rate;
                    miniPrice = obj.SpecPrice;
                }
            }

            obj.ResPrice = miniPrice;
            // The quantity follows from amount over price; for example, 12.34 / 6.17 gives 2.
            obj.ResQty = obj.ResAmt / obj.ResPrice;
            //与会员价比较,获取较优价格
            CompareWithVipPrice(obj);
            // Runs after the member-price step and may set ResPrice and SpecPrice again from
            // PosTspecPriceNew, measured against the updated ItemPrice.
            CompareWithPosTspecPriceNewPrice(obj);
        }

        public override bool VilidateExt(string spec_flag)
        {
            return true;
        }
    }
}
