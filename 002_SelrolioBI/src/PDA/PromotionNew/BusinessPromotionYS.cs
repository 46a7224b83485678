/*
 * Prices a cart of items against the store's promotions and returns the repriced items together
 * with the whole-order reduction info. GetItemPrice is the entry point: it stores the log channel
 * and data-access object in fields, loads promotions, branches, preposition settings and optional
 * member data through two-hour caches, and then runs the pricing stages in a fixed order. Items
 * flagged "0" go straight to SpecialFreshMerchandise18. Items flagged "1" go one at a time through
 * FirstPromotion, which accumulates results in ShoppingCartItem, and SecondPromotion runs once
 * after the last item. The combined list then passes through ThreePromotion and SingleBDiscount.
 */
using Selrolio.BI.ZhongTai;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.DI.PDA;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
        /// <summary>
        /// These two fields are assigned at the start of GetItemPrice and read by every loader
        /// below, so the public loaders depend on a prior GetItemPrice call on the same instance.
        /// </summary>
        private SysLogChannel _sysLogChannel;
        private SaleOrderDI _saleOrderDI;
        /// <summary>
        /// 本次新价
        /// </summary>
        private List<Model.Erp.Item> ShoppingCartItemOld { get; set; }
        /// <summary>
        /// 判断商品是否是会员折扣
        /// </summary>
        private bool IsVipDis;
        /// <summary>
        /// 前促取价后的商品
        /// </summary>
        private List<Model.Erp.Item> ShoppingCartItem { get; set; }
        /// <summary>
        /// 对于均分数组的返回集合
        /// </summary>
        private List<Model.Erp.Item> EquallyShoppingCartItem { get; set; }
        /// <summary>
        /// 存放需要二促的商品
        /// </summary>
        private List<Model.Erp.Item> BlendShoppingCartItem { get; set; }

        /// <summary>
        /// 当前商品
        /// </summary>
        private Model.Erp.Item ThisItem { get; set; }

        /// <summary>
        /// 门店信息
        /// </summary>
        private List<ThisBranchInfo> ThisBranchInfo { get; set; }
        /// <summary>
        /// 会员信息
        /// </summary>
        private VipInfo VipInfo { get; set; }
        /// <summary>
        /// 整单降
        /// </summary>
        private reducecash ReduceCash { get; set; }
        /// <summary>
        /// 清除数据
        /// </summary>
        private void CleanItem()
        {
            // Replaces the three working lists with fresh empty ones, dropping anything
            // accumulated by earlier pricing passes.
            ShoppingCartItem = new List<Model.Erp.Item>();
            EquallyShoppingCartItem = new List<Model.Erp.Item>();
            BlendShoppingCartItem = new List<Model.Erp.Item>();
        }
        /// <summary>
        /// 获取商品传入的商品的促销价
        /// 内部将执行最优取价过程
        /// </summary>
        /// <param name="ItemInfo">商品基础信息</param> 
        /// <param name="BranchNo">门店编码</param>
        /// <returns>返回新价</returns>
        /// <remarks>
        /// ItemInfo 只取 商品id、商品编码、数量、原价、改价后的现价 字段
        /// BranchNo 取空，则代表PC刷单，不空则 pda
        /// VipNo 是商品折扣计算，整单降计算，推折透传到服务端
        /// </remarks>
        public KmmResult<PromotionModel> GetItemPrice(SysLogChannel sysLogChannel, List<Item> ItemInfo, string BranchNo, string VipNo)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // Must come before any cache or data-access call, because GetPromotionList and the
            // other loaders read these fields.
            _sysLogChannel = sysLogChannel;
            _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            var kRslt = new KmmResult<PromotionModel>();
            try
            {
                SysLogHelper.Info(_sysLogChannel, "促销取价 开始 参数", $"商品基础信息：{JsonHelper.ToJsonStr(ItemInfo)} ,门店编码:{BranchNo},会员编码: {VipNo}");
                // A null or empty cart skips all pricing and returns success with an empty item
                // list and an empty reducecash.
                if (ItemInfo != null && ItemInfo.Count > 0)
                {
                    // GetPromotionList can return a null fetched list, so it is replaced with an
                    // empty list and the promotion steps always have a list.
                    PromotionList = GetPromotionList();
                    if (PromotionList == null)
                    {
                        PromotionList = new List<PromotionDetail>();
                    }
                    ThisBranchInfo = GetBranchList();
                    SpecDetailBakList = GetPrepositionSetting();
                    
                    // Member data is loaded only when a member number is given; otherwise VipInfo
                    // keeps whatever value it already has.
                    if (!string.IsNullOrWhiteSpace(VipNo))
                    {
                        GetVipInfo(VipNo);
                    }

                    // 用于计算折扣是否放大
                    ShoppingCartItemOld = ItemInfo;
                    // The JSON round-trip gives flag-"0" items their own copies, so special
                    // pricing does not alter the caller's objects, which ShoppingCartItemOld still
                    // references.
                    var specItem = JsonHelper.ToJsonT<List<Item>>(JsonHelper.ToJsonStr(ItemInfo.Where(a => a.IsSpecPriceFlag == "0").ToList()));
                    if (specItem != null && specItem.Count > 0)
                    {
                        SpecialFreshMerchandise18(specItem, BranchNo);
                    }
                    // Items whose flag is neither "0" nor "1" fall into neither group and are left
                    // out of the result; sorting by Id fixes the order in which items are priced.
                    ItemInfo = ItemInfo.Where(a => a.IsSpecPriceFlag == "1").OrderBy(a => a.Id).ToList();

                    for (int i = 0; i < ItemInfo.Count; i++)
                    {
                        ThisItem = new Item();
                        // Each item is deep-copied before pricing, and SplitItem is reset so the
                        // split rows of one item never carry over to the next.
                        ThisItem = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ItemInfo[i]));
                        SplitItem = new List<Item>();
                        FirstPromotion(BranchNo, VipNo);
                        // SecondPromotion runs only after the last flag-"1" item has been added;
                        // if no item has flag "1", the loop never runs and SecondPromotion is
                        // skipped.
                        if (i == ItemInfo.Count - 1)
                        {
                            SecondPromotion(BranchNo, VipNo);
                        }
                    }


                    if (BlendShoppingCartItem == null)
                    {
                        BlendShoppingCartItem = new List<Item>();
                    }
                    // The separately priced flag-"0" items join the second-stage list here, so
                    // combination, ThreePromotion and SingleBDiscount see the whole cart.
                    BlendShoppingCartItem.AddRange(specItem);
                    var comlist = CombinationPromotionItem(BlendShoppingCartItem);
                    ThreePromotion(BranchNo, VipNo, comlist);
                    comlist = SingleBDiscount(BranchNo, comlist);
                    comlist?.ForEach(a =>
                    {
                        // Rounds both totals to two decimals through a string round-trip, e.g.
                        // 3.456 becomes 3.46.
                        a.subtotal = Convert.ToDecimal(a.subtotal.ToString("f2"));
                        a.Sourcesubtotal = Convert.ToDecimal(a.Sourcesubtotal.ToString("f2"));
                    });

                    sw.Stop();
                    var timespan = sw.ElapsedMilliseconds;
                    SysLogHelper.Debug(sysLogChannel, "PDA:GetNewPromotion", "执行GetItemPrice，comlist：" + JsonHelper.ToJsonStr(comlist) + " ,ReduceCashInfo:" + JsonHelper.ToJsonStr(ReduceCash) + ",执行总共使用了:" + timespan + "毫秒 ");
                    
                    return kRslt.Success(new PromotionModel()
                    {
                        ItemList = comlist,
                        ReduceCashInfo = ReduceCash,
                    });
                }
                else
                {
                    return kRslt.Success(new PromotionModel()
                    {
                        ItemList = new List<Item>(),
                        ReduceCashInfo = new reducecash()
                    });
                }
            }
            catch (Exception ex)
            {
                // Any exception from any stage ends the call with error code "0002" and the
                // exception message; nothing priced so far is returned.
                kRslt.msg = ex.Message;
                SysLogHelper.Error(_sysLogChannel, "促销取价 异常：", ex.Message + ex.StackTrace, "");
                return kRslt.Error("0002", ex.Message);
            }

        }

        /// <summary>
        /// 获取当前门店的促销记录
        /// </summary>
        /// <returns></returns>
        public List<PromotionDetail> GetPromotionList(bool isUpdate = false)
        {
            // This local list shadows the PromotionList field that the caller assigns from the
            // return value.
            List<PromotionDetail> PromotionList = CacheHelper.Get<List<PromotionDetail>>(_sysLogChannel, "PromotionList");

            // With the default threshold of 1500, a cached list of 800 records is refetched on
            // every call; for the two listed customer ids the threshold is 500, so the same 800
            // records are served from the cache.
            int maxCount = 1500;
            if (_sysLogChannel.custId == 1108410 || _sysLogChannel.custId == 1018605)
            {
                maxCount = 500;
            }

            //缓存没有 || 强制刷新 || 缓存内促销记录不超过阈值
            if (isUpdate || PromotionList == null || PromotionList.Count <= maxCount)
            {
                //取最新的促销记录，立马返回
                var prolist = _saleOrderDI.GetPromotionList();
                // Fetched records are cached for two hours even when the result is null; the
                // caller then substitutes an empty list.
                SysLogHelper.Info(_sysLogChannel, "促销记录Count", (prolist?.Count ?? 0).ToString());
                CacheHelper.Set(_sysLogChannel, "PromotionList", prolist, DateTime.Now.AddHours(2));
                return prolist;
            }

            //如果超过设置的阈值，查询进行有效校验，过期记录需要清除
            if (string.IsNullOrWhiteSpace(CacheHelper.Get<string>(_sysLogChannel, "ProValidExpire")))
            {
                // The "ProValidExpire" marker limits the background count check to about once per
                // five minutes. The marker is written inside the task, so calls made before the
                // task runs can each start a check.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        CacheHelper.Set(_sysLogChannel, "ProValidExpire", "1", DateTime.Now.AddMinutes(5));
                        var diCount = _saleOrderDI.GetPromotionListCount();
                        if (diCount > 0)
                        {
                            // Only a count mismatch triggers a forced reload of both the promotion
                            // list and the preposition settings; a positive count equal to the
                            // cached count leaves the cache as is.
                            if (diCount != PromotionList?.Count())
                            {
                                SysLogHelper.Info(_sysLogChannel, "线程触发更新缓存", diCount.ToString());
                                GetPromotionList(true);
                                GetPrepositionSetting(true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(_sysLogChannel, ex);
                    }
                });
            }

            // Above the threshold the cached list is returned at once, even while a background
            // refresh may be replacing it.
            return PromotionList;
        }
        public List<ThisBranchInfo> GetBranchList()
        {
            // The delegate supplies the branch list from data access when the "ProBranchList"
            // entry is absent, with a two-hour expiry.
            return CacheHelper.Get<List<ThisBranchInfo>>(_sysLogChannel, "ProBranchList", () =>
            {
                return _saleOrderDI.GetPromotionBranchList();
            }, DateTime.Now.AddHours(2));
        }

        public List<SpecDetailBak> GetPrepositionSetting(bool isUpdate = false)
        {
            // A forced update bypasses the cache read and overwrites "ProPrepositionSetting"; the
            // background check in GetPromotionList uses this path.
            if (isUpdate)
            {
                var retLst = _saleOrderDI.GetPromotionPrepositionSetting();
                CacheHelper.Set(_sysLogChannel, "ProPrepositionSetting", retLst, DateTime.Now.AddHours(2));
                return retLst;
            }
            else
            {
                return CacheHelper.Get<List<SpecDetailBak>>(_sysLogChannel, "ProPrepositionSetting", () =>
                {
                    return _saleOrderDI.GetPromotionPrepositionSetting();
                }, DateTime.Now.AddHours(2));
            }

        }

        public List<Model.Erp.SystemSetting> GetSystem()
        {
            // Uses the same cache-or-load pattern, keyed "ProSystemSet".
            return CacheHelper.Get<List<Model.Erp.SystemSetting>>(_sysLogChannel, "ProSystemSet", () =>
             {
                 return _saleOrderDI.GetPromotionSystem();
             }, DateTime.Now.AddHours(2));
        }

        #region 会员
        private void GetVipInfo(string VipNo)
        {
            // In the ZhongTai path, the member comes from ZhongTaiBI, and the card_type used for
            // pricing is mapped from its card_type_no_ZT through the promotion member-type lookup.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                ZhongTaiBI zhongTai = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(_sysLogChannel);
                VipInfo = zhongTai.ZhongTaiGetVipInfo(VipNo);
                var type = _saleOrderDI.GetPromotionVipType(VipInfo?.card_type_no_ZT);
                if (type != null && type.Any())
                {
                    // Only the first matching type_id is used; when no type matches, card_type
                    // keeps the value returned by ZhongTai.
                    VipInfo.card_type = Convert.ToInt32(type.FirstOrDefault()?.type_id);
                }
            }
            else
            {
                // Without ZhongTai, the first member record returned for the number is used, or
                // null if there is none.
                var lst = _saleOrderDI.GetPromotionVipinfo(VipNo);

                VipInfo = lst.FirstOrDefault();
            }
        }
        #endregion
        /// <summary>
        /// 第一次促销取价过程
        /// 必须在SecondPromotion方法之前
        /// </summary>
        private void FirstPromotion(string BranchNo, string VipNo)
        {
            // The nine price steps run in this fixed order on ThisItem and may fill SplitItem.
            ClassDiscountPrice(BranchNo);
            BrandDiscountPrice(BranchNo);
            SupplyDiscountPrice(BranchNo);
            MDSpecialPrice(BranchNo);
            SingleSpecialPrice(BranchNo);
            FullQuantitySpecialPrice(BranchNo);
            MultipleSpecialPrice(BranchNo);
            SingleDiscountPrice(BranchNo);
            AppointQuantitySpecialPrice(BranchNo);
            if (ShoppingCartItem == null)
            {
                ShoppingCartItem = new List<Item>();
            }
            if (EquallyShoppingCartItem == null)
            {
                EquallyShoppingCartItem = new List<Item>();
            }
            // A JSON copy is stored, so later changes to ThisItem do not affect the entry added to
            // the cart.
            var Item1 = JsonHelper.ToJsonT<Item>(JsonHelper.ToJsonStr(ThisItem));
            var items = new List<Item>();
            if (SplitItem != null && SplitItem.Count > 0)
            {
                foreach (var split in SplitItem)
                {
                    // Caps each split row at the item's final price, e.g. with ThisItem at 8, a
                    // split at 10 becomes 8 and takes ThisItem's spec flag and flow id, while a
                    // split at 6 is left unchanged.
                    if (split.sale_price > ThisItem.sale_price)
                    {
                        split.sale_price = ThisItem.sale_price;
                        split.spec_flag = ThisItem.spec_flag;
                        split.spec_flowid = ThisItem.spec_flowid;
                    }
                }
                items.AddRange(SplitItem);
            }
            else
            {
                items.Add(Item1);
            }
            // Results build up across loop iterations, so ShoppingCartItem holds every flag-"1"
            // item priced so far.
            ShoppingCartItem.AddRange(items);

        }

    }
}
