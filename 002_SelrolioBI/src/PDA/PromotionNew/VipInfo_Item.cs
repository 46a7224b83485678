/*
 * Holds one member's pricing attributes. They are loaded from ZhongTaiBI when the channel is a
 * ZhongTai one, and otherwise from SaleOrderDI. Create builds an instance and fills it through
 * GetVipInfo, ignoring the returned card type. An unknown member therefore yields an instance with
 * null strings and zero decimals rather than null.
 */
using Selrolio.BI.ZhongTai;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.PromotionNew
{
    public class VipInfo_Item
    {
        public string YhFlag { get; set; }
        public string SaleWay { get; set; }
        public decimal VipDiscount { get; set; }
        public string CardType { get; set; }
        public string VipCardTypeId { get; set; }
        public decimal VipPrice { get; set; }
        public string userId { get; set; }
       
        public static VipInfo_Item Create(SysLogChannel sysLogChannel, string VipNo)
        {
            var vipInfo = new VipInfo_Item();
            vipInfo.GetVipInfo(sysLogChannel,VipNo);
            return vipInfo;
        }

       
        /// <summary>
        /// Returns the card type, or null after an info log when the member lookup returns null; in
        /// that case no property is changed. userId is filled only on the ZhongTai path.
        /// </summary>
        public string GetVipInfo(SysLogChannel sysLogChannel, string VipNo)
        {
          
            if (ZhongTaiBI.IsZhongTai(sysLogChannel))
            {
                var vipInfo = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(sysLogChannel).ZhongTaiGetMerchandiseVipInfo(VipNo);
                if (vipInfo == null)
                {
                    SysLogHelper.Info(sysLogChannel, "PDA:GetVipInfo", "中台会员不存在");
                    return null;
                }
                userId = vipInfo.userId;
                YhFlag = vipInfo.YhFlag;
                SaleWay = vipInfo.SaleWay;
                VipDiscount = vipInfo.VipDiscount;
                CardType = vipInfo.CardType;
                VipCardTypeId = vipInfo.VipCardTypeId;
                // Both paths reset VipPrice to 0 instead of taking it from the lookup.
                VipPrice = 0;
                return vipInfo.CardType;
            }
            else
            {
                var vipInfo = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel).GetVipInfo(VipNo);
                if (vipInfo == null)
                {
                    SysLogHelper.Info(sysLogChannel, "PDA:GetVipInfo", "会员不存在");
                    return null;
                }
                YhFlag = vipInfo.yh_flag;
                SaleWay = vipInfo.SaleWay;
                VipDiscount = vipInfo.vip_discount;
                CardType = vipInfo.card_type;
                // On this path VipCardTypeId gets the same card_type value as CardType.
                VipCardTypeId = vipInfo.card_type;
                VipPrice = 0;
                return vipInfo.card_type;
            } 
        }
    }
}
