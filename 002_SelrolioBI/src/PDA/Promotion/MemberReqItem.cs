/*
 * Member promotions: MemberReqItem holds the shared checks, and its two subclasses supply the
 * lookup, member discount for BB and member special price for AC. GetPromotionPrice stores the
 * result on the merchandise when the checks pass.
 */
using System;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>用于会员价折扣的参照类</summary>
    public class MemberReqItem : BasePromotionReqItem
    {
        /// <summary>获取会员的促销价格</summary>
        public override void GetPromotionPrice(AbsMerchandise merchandise)
        {
            // Nothing is loaded without a member number or when YhFlag is not "1"; YhFlag is the
            // value GetVipInfo filled in.
            if (string.IsNullOrWhiteSpace(merchandise.VipNo) || merchandise.YhFlag != "1") { return; }

            PosTspecPriceNew1 memberPrice = GetMemberPriceFromDB(merchandise);
            Decimal LimitedNumberOfTimesPerDay = GetLimitedNumberOfTimesPerDay(merchandise);
            // The record is kept only when its buy_qty is above the member's quantity already
            // bought that day. Example: buy_qty 5 with 5 bought gives no promotion, and
            // PosTspecPriceNew keeps what it held before.
            if (memberPrice == null || memberPrice.buy_qty <= LimitedNumberOfTimesPerDay)
                return;
            merchandise.PosTspecPriceNew = memberPrice;


        }

        /// <summary>包含了每日总的已购买量，使用这方法的原因是:
        /// 会员会去检查会员每日的购买量有没有超过我们设置的商品购买限制，
        /// 如果超过就直接返回0，那样的话程序就既不能继续产生促销，
        /// 又不能返回原价给pda，此时怎么做呢，用DI层方法判断每日已购买量是否大于商品的限量</summary>
        public Decimal GetLimitedNumberOfTimesPerDay(AbsMerchandise merchandise)
        {
            return _saleOrderDI.GetLimitedNumberOfTimesPerDay(merchandise.ItemSubNo1, merchandise.BranchId, merchandise.VipNo);
        }

        /// <summary>BI层的获取数据库中的会员价格</summary> 
        protected virtual PosTspecPriceNew1 GetMemberPriceFromDB(AbsMerchandise merchandise)
        {
            // The base returns null, so a MemberReqItem used directly never sets a promotion.
            return null;
        }
    }

    /// <summary>用于会员折扣价（bb）的参照类</summary>
    public class MemberDiscountReqItem : MemberReqItem
    {
        /// <summary>获取数据库中的会员价格</summary>
        protected override PosTspecPriceNew1 GetMemberPriceFromDB(AbsMerchandise merchandise)
        {
            // The discount lookup also receives ItemPrice, unlike the special-price lookup below.
            return _saleOrderDI.GetMemberDiscountPrice(merchandise.BranchId, merchandise.ItemSubNo1, merchandise.ItemId, merchandise.VipCardTypeId, merchandise.ItemPrice);
        }
    }

    /// <summary>用于会员特价（ac）的参照类</summary>
    public class MemberSpecialReqItem : MemberReqItem
    {
        /// <summary>获取数据库中的会员价格</summary>
        protected override PosTspecPriceNew1 GetMemberPriceFromDB(AbsMerchandise merchandise)
        {
            return _saleOrderDI.GetMemberSpecPrice(merchandise.BranchId, merchandise.ItemSubNo1, merchandise.ItemId, merchandise.VipCardTypeId);
        }
    }
}
