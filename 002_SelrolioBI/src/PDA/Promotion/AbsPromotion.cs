/*
 * Abstract base holding the log channel, a SaleOrderDI, a promotion-type string subclasses may
 * override, and the merchandise being bought.
 */
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>抽象类，为今后的扩展做铺垫，比如设定竞争性</summary>
    public abstract class AbsPromotion
    {
        public SysLogChannel _sysLogChannel;

        public SaleOrderDI _saleOrderDI;

        /// <summary>该促销信息的类型，是抽象的，用子类去实现，消除了strategy设计模式中的if-else if逻辑</summary> 
        public virtual string PromotionType { get; set; }

        /// <summary>取得实际商品的购买情况</summary>
        public AbsMerchandise Merchandise { get; set; }
    }
}
