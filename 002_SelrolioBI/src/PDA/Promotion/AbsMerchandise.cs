/*
 * Turns a scanned barcode and request into a priced merchandise object. Create looks the barcode
 * up through SaleOrderDI and throws MultipleSameItemException when more than one item row matches.
 * It hands an unmatched code to FreshMerchandise.Create; otherwise it picks FreshMerchandise5 or
 * GeneralMerchandise by the item's extension flag and copies the row's id, numbers, unit, name and
 * price. It then stores the log channel and DI on the object and copies the request's input,
 * branch, count and member number. Next it loads member fields through GetVipInfo, and last it
 * calls the subclass's CalcuMerchandisProps, so that method sees all of those fields already set.
 */
using Selrolio.DI.PDA;
using Selrolio.BI.ZhongTai;
using Selrolio.Model.ZhongTai;
using Selrolio.Model.Erp.PDA;
using Selrolio.Lib.Helper;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>
    /// Base of the merchandise types; its public properties carry item, price, member and promotion
    /// data that Create and the subclasses fill in and the promotion helpers read.
    /// </summary>
    public abstract class AbsMerchandise
    {
        /// <summary>带入商品的管道</summary>
        protected SysLogChannel _sysLogChannel;

        /// <summary>带入商品处理的DI层</summary>
        protected SaleOrderDI _saleOrderDI;

        /// <summary>取得单品的最佳优惠类型\净价、特价进货价、会员送积分，会员不送积分</summary>
        public abstract void CalcuMerchandisProps(BasePromotionReqItem req);

        /// <summary>购买类型的列表</summary>
        public List<PromotionBuyMap> PromotionBuyMapList { get; set; }
        /// <summary>单品的ID</summary>
        public Int32 ItemId { get; set; }
        /// <summary>单品的条码</summary>
        public String ItemSubNo { get; set; }
        /// <summary>单品的计量单位</summary>
        public String UnitNo { get; set; }
        /// <summary>单品的条码,用于特价以及第二组团购价查询</summary>
        public String ItemSubNo1 { get; set; }
        /// <summary>单品的条码,用于一阶团购价查询</summary>
        public String ItemSubNo2 { get; set; }
        /// <summary>店号</summary>
        public String BranchNo { get; set; }
        /// <summary>新店号</summary>
        public String BranchId { get; set; }
        /// <summary>计量单位系数</summary>
        public String UnitFactor { get; set; }
        /// <summary>商品在会员中不享受促销标志，1：按普通商品取值，其它：返货交纳，1、2…9分别是1折、2折…9折</summary>
        public String YhFlag { get; set; }
        /// <summary>现金换赠商品方式，商品在会员赠券活动中不参加标志，‘1’‘2’把积分转换为现金后抵扣商品部分金额；‘3’把结算金额转换为现金赠送给顾客，只限 GRADE_EXC_SHIFT对应为‘3’的时候</summary>
        public String SaleWay { get; set; }
        /// <summary>会员打折</summary>
        public Decimal VipDiscount { get; set; }
        /// <summary>卡类别</summary>
        public String CardType { get; set; }
        /// <summary>单品的进货价</summary>
        public Decimal SourcePrice { get; set; }
        /// <summary>单品的进货价，与SourcePrice一致</summary>
        public Decimal ItemPrice { get; set; }
        /// <summary>单品的售价</summary>
        public Decimal InPrice { get; set; }
        /// <summary>单品的会员价，当会员不存在时的会员价为0</summary>
        public Decimal VipPrice { get; set; }
        /// <summary>特价或特卖的促销价（没有时为0）</summary>
        public Decimal SpecPrice { get; set; }
        /// <summary>促销单号</summary>
        public String FlowId { get; set; }
        /// <summary>n件数特卖（个性化购买）促销单号</summary>
        public SingleProductResp PromotionResult { get; set; }
        /// <summary>取得单品的优惠信息(但并不知道是哪种优惠)</summary>
        public PosTspecPriceNew1 PosTspecPriceNew { get; set; }

        /// <summary>取得单品的优惠信息列表（团购价存在多条数据）</summary>
        public List<PosTspecPriceNew1> PosTspecPriceNewList { get; set; }
        /// <summary>取得单品的类型</summary>
        public String SpecFlag { get; set; }

        /// <summary>实际营销方式</summary>
        public String SpecFlagId { get; set; }
        /// <summary>取得单品的会员折扣，具体讲的是百分比</summary>
        public String DeductRate { get; set; }

        /// <summary>商品的名称</summary>
        public String ItemName { get; set; }
        /// <summary>商品的编码</summary>  
        public String ItemNo { get; set; }
        /// <summary>商品的规格</summary>
        public String ItemSize { get; set; }
        /// <summary>生命周期标识</summary>
        public String LifeCycleFlag { get; set; }
        /// <summary>最低售价</summary>
        public Decimal MinSalePrice { get; set; }
        /// <summary>使用标志</summary>
        public String UseFlag { get; set; }
        /// <summary>品类</summary>
        public String ItemClsNo { get; set; }
        /// <summary>会员卡类型标识</summary>
        public String VipCardTypeId { get; set; }

        /// <summary>会员卡号</summary>
        public String VipNo { get; set; }

        /// <summary>商品数量</summary>
        public Decimal Count { get; set; }

        /// <summary>扫描商品编码的接受变量</summary>
        public String Input { get; set; }

        /// <summary>用于确认商品是否允许销售，是否需要这个,TERM_NOID，终端号(销售终端是jf的可以销售,默认为"")</summary>
        public Boolean EnablePosSale { get; set; }

        /// <summary>订货机是否赠货， Y:赠货，N:不赠</summary>
        public String CustgivingFlag { get; set; }

        /// <summary>BI层的工厂方法【如果没有二出数量，则返回的时二出商品对象】</summary>
        public static AbsMerchandise Create(SysLogChannel sysLogChannel, BasePromotionReqItem req)
        {
            AbsMerchandise result = null;
            // The DI obtained here is stored on the result below, so the member lookups in
            // GetVipInfo go through this same object.
            SaleOrderDI saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            //根据条码取得单品的详细信息   
            List<BIVItemSubnoResq> merchandiseDbResult = saleOrderDI.GetVItemList(req.ItemSubNo);
            // A barcode that matches more than one item row is ambiguous, so Create stops with an
            // exception and builds no merchandise.
            if (merchandiseDbResult.Count > 1)
            {
                throw new MultipleSameItemException(req.ItemSubNo);
            }

            //根据单品信息创建商品，判断是各类商品
            if (merchandiseDbResult.Count == 0)
            {
                // With no matching row the raw barcode goes to FreshMerchandise.Create; the item
                // fields copied in the other branch are not assigned here, only the common fields
                // after the if/else.
                result = FreshMerchandise.Create(sysLogChannel, req.ItemSubNo);
            }
            else if (merchandiseDbResult.Count == 1)
            {
                //根据bit_itemsubno和bit_iteminfo_ex以及yx_sortinfo的sx_flag判断是属于生鲜商品还是普通商品
                if (CheckFreshGeneralMerchandise(saleOrderDI, merchandiseDbResult.FirstOrDefault().item_id))
                {
                    // Extension flag Z or J selects the fresh type; any other flag, or a missing
                    // extension record, selects the general type.
                    result = new FreshMerchandise5();
                }
                else
                {
                    result = new GeneralMerchandise();
                }
                // ItemSubNo and ItemNo are both taken from item_no, while the code actually
                // scanned is kept in Input below.
                result.ItemId = merchandiseDbResult.FirstOrDefault().item_id;
                result.ItemSubNo = merchandiseDbResult.FirstOrDefault().item_no;
                result.UnitNo = merchandiseDbResult.FirstOrDefault().unit_no;
                result.ItemName = merchandiseDbResult.FirstOrDefault().item_name;
                result.ItemNo = merchandiseDbResult.FirstOrDefault().item_no;
                result.InPrice = merchandiseDbResult.FirstOrDefault().in_price;
            }
            // Both fields must be set before GetVipInfo and CalcuMerchandisProps run, because
            // GetVipInfo reads them.
            result._sysLogChannel = sysLogChannel;
            result._saleOrderDI = saleOrderDI;
            result.Input = req.ItemSubNo;
            result.BranchNo = req.BranchNo;
            result.Count = req.Count;
            result.VipNo = req.VipNo;
            // The returned card type is discarded; the call is made for the member fields it sets,
            // which keep their defaults when no member is found.
            result.GetVipInfo(req.VipNo);
            //取得单品的最佳优惠类型
            result.CalcuMerchandisProps(req);
            return result;

        }

        /// <summary>判断是生鲜商品还是普通商品</summary>
        public static bool CheckFreshGeneralMerchandise(SaleOrderDI saleOrderDI, Int32 ItemId)
        {
            // A null extension record counts as general merchandise.
            BitItemInfoEx itemInfo = saleOrderDI.GetItemExtInfo(ItemId);
            if (itemInfo != null)
            {
                if (itemInfo.sx_flag == "Z" || itemInfo.sx_flag == "J")
                {
                    return true;
                }
            }
            return false;
        }

        // 更新会员助手会员价格
        private String GetVipInfo(String VipNo)
        {
            String result = null;
            // Member data comes from the ZhongTai service when ZhongTaiBI.IsZhongTai reports so
            // for this channel, otherwise from the local database; both branches fill the same
            // fields.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                //走中台会员信息查询
                MerchandiseVipInfo tempVip = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel).ZhongTaiGetMerchandiseVipInfo(VipNo);
                if (tempVip == null)
                {
                    SysLogHelper.Info(_sysLogChannel, "PDA:GetVipInfo", "中台会员不存在");
                    // Returning early leaves every member field unchanged, so a sale without a
                    // member keeps YhFlag null and VipPrice at 0.
                    return null;
                }
                YhFlag = tempVip.YhFlag;
                SaleWay = tempVip.SaleWay;
                VipDiscount = tempVip.VipDiscount;

                CardType = tempVip.CardType;
                VipCardTypeId = tempVip.VipCardTypeId;
                // VipPrice is reset to 0 in both branches; no member price is computed in this
                // method.
                VipPrice = 0M;
                result = tempVip.CardType;
            }
            else
            {
                //获取单品的场会员信息
                PosTVipInfoResp tempVip = _saleOrderDI.GetVipInfo(VipNo);
                if (tempVip == null)
                {
                    SysLogHelper.Info(_sysLogChannel, "PDA:GetVipInfo", "会员不存在");
                    return null;
                }

                YhFlag = tempVip.yh_flag;
                SaleWay = tempVip.SaleWay;
                VipDiscount = tempVip.vip_discount;
                CardType = tempVip.card_type;
                // In this branch VipCardTypeId and CardType both hold card_type, whereas the
                // ZhongTai branch reads a separate VipCardTypeId.
                VipCardTypeId = tempVip.card_type;
                VipPrice = 0M;
                result = tempVip.card_type;
            }
            return result;
        }

    }
}
