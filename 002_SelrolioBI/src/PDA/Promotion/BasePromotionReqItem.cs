/*
 * Maps a promotion code to a request item that loads that promotion for a merchandise. Create
 * picks a subclass by code and gives it the log channel and a SaleOrderDI, and each subclass
 * overrides GetPromotionPrice to set the merchandise's PosTspecPriceNew.
 */
using Selrolio.DI.PDA;
using Selrolio.Model.Erp.PDA;
using Selrolio.Lib.Helper;
using System;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>用于销售特价单价输入的参照类</summary> 
    public class BasePromotionReqItem
    {
        protected SysLogChannel _sysLogChannel;

        protected SaleOrderDI _saleOrderDI;

        //扫描商品编码的接受变量
        public String ItemSubNo { get; set; }

        //网点ID，用于查询商品价格的运用参数
        public String BranchNo { get; set; }

        //会员卡号
        public String VipNo { get; set; }

        //商品总数量
        public Decimal Count { get; set; }

        /// <summary>
        /// The base version does nothing, so items made for an unknown or empty code load no
        /// promotion.
        /// </summary>
        public virtual void GetPromotionPrice(AbsMerchandise merchandise) { }

        /// <summary>BI层的：工厂方法</summary>
        public static BasePromotionReqItem Create(SysLogChannel sysLogChannel, String ProtionType)
        {
            BasePromotionReqItem result = new BasePromotionReqItem();

            // Codes with no case, including the empty string, keep the base instance created
            // above; "Base" gives the same type explicitly.
            switch (ProtionType)
            {
                case "AA":
                    result = new DMPromotionReqItem();

                    break;

                case "BB":
                    result = new MemberDiscountReqItem();
                    break;

                case "AC":
                    result = new MemberSpecialReqItem();
                    break;
                case "BA":
                    result = new SingleDiscountReqItem();
                    break;
                case "AB":
                    result = new SingleSpecialPriceReqItem();
                    break;
                case "Base":
                    result = new BasePromotionReqItem();
                    break;
            }

            // Set after the switch so whichever type was chosen receives them.
            result._sysLogChannel = sysLogChannel;
            result._saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            return result;
        }
    }
}
