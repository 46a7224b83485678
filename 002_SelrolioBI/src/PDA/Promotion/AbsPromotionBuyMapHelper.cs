/*
 * Works out how a requested quantity of one item is split across promotion prices.
 * GetAllPromotionTypeMap builds one merchandise object per code in SinglePromotionTypeList and
 * turns each into a PromotionTypeMap with a price and a purchase cap. It keeps only entries with a
 * SpecFlag and a non-zero cap, then adds a regular-price entry capped at the whole quantity and,
 * for non-fresh requests, an n-fold entry. GetBuyMapList passes that list to CalResult, which
 * keeps taking the cheapest entry until the quantity is used up. The three overloads differ in the
 * quantity used: count, remaincount, or the summed realcount of a fresh list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Model.Erp.PDA;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using Selrolio.BI.ZhongTai;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>此类用于商品信息的促销定价</summary>
    public class AbsPromotionBuyMapHelper
    {
        /// <summary>单品促销类型的列表</summary>
        public static List<string> SinglePromotionTypeList = new List<string>() { "AA", "BA", "AB", "BB", "AC" };

        /// <summary>处理商品促销信息的核心方法</summary>
        public static Decimal GetTheNumberOfItemsInThePromotionFromTheDatabase(SysLogChannel sysLogChannel,MerchandiseBase obj)
        {
            // The cap is the smaller of the per-purchase limit and the remaining total quota.
            // Example: onebuy_qty 5 and total_buyqty 20 with 17 already sold give [5, 3], so the
            // cap is 3. With no promotion record, or with neither limit set, the result is 0 and
            // callers drop that promotion.
            List<Decimal> NumberList = new List<Decimal>();
            if (obj.PosTspecPriceNew != null)
            {
                //如果存在单次限量促销，则取得单次限量促销的数量
                GetOneBuyQty(obj, NumberList);

                //如果存在总限量促销
                GetTotalBuyLimitCount(sysLogChannel, obj, NumberList);
            }

            if (NumberList.Count <= 0) { return 0; }
            return NumberList.Min();
        }


        /// <summary>如果存在单次限量促销，则取得单次限量促销的数量</summary>
        private static void GetOneBuyQty(MerchandiseBase obj, List<Decimal> list)
        {
            // Zero or negative onebuy_qty means no per-purchase limit is added.
            if (obj.PosTspecPriceNew.onebuy_qty > 0)
            {
                list.Add(obj.PosTspecPriceNew.onebuy_qty);
            }
        }

        /// <summary>如果存在总限量促销</summary>
        private static void GetTotalBuyLimitCount(SysLogChannel sysLogChannel, MerchandiseBase obj, List<Decimal> list)
        {
            if (obj.PosTspecPriceNew.total_buyqty > 0)
            {
                //取得该商品的已批发量
                Decimal totalSaleCount = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel).GetWholesalePurchase(obj.Input, obj.BranchId, obj.PosTspecPriceNew.flow_id);

                //剩余购买数=总限量-已批发量
                Decimal remainCount = obj.PosTspecPriceNew.total_buyqty - totalSaleCount;
                // A sold quantity above the quota would give a negative remainder; it is clamped
                // to 0, which makes the cap 0.
                if (remainCount < 0)
                {
                    remainCount = 0;
                }
                list.Add(remainCount);
            }
        }


        /// <summary>最佳优惠计算类，从促销集合中取得最佳优惠方式</summary>
        public static void CalResult(List<PromotionBuyMap> result, Decimal realTotalCount, List<PromotionTypeMap> list)
        {
            // A zero quantity adds nothing; otherwise recursion ends in the else branch once the
            // remainder fits the chosen entry's cap.
            if (realTotalCount == 0) { return; }
            //商品的净价、特价的价格(从小到大的排序，可有多条)
            PromotionTypeMap minPrice = list.First(r => r.SalePrice == list.Min(s => s.SalePrice));
            // When the quantity exceeds the cheapest cap, that cap is used in full, the entry is
            // removed from the caller's list, and the rest is priced recursively. Example:
            // quantity 10 with AB at 8 capped at 4 and the regular entry at 10 capped at 10 yields
            // 4 at 8, then 6 at 10.
            if (realTotalCount > minPrice.MaxBuyCount)
            {
                result.Add(new PromotionBuyMap()
                {
                    BuyCount = minPrice.MaxBuyCount,
                    PromotionType = minPrice.PromotionType,
                    SalePrice = minPrice.SalePrice,
                    ____13AAmt = minPrice.____13AAmt,
                    ____13AItemPrice = minPrice.____13AItemPrice,
                });
                realTotalCount -= minPrice.MaxBuyCount;
                list.Remove(minPrice);
                CalResult(result, realTotalCount, list);
            }
            else
            {
                // The remainder fits the cheapest entry, so it is all bought at that price and no
                // further entries are used.
                result.Add(new PromotionBuyMap()
                {
                    BuyCount = realTotalCount,
                    PromotionType = minPrice.PromotionType,
                    SalePrice = minPrice.SalePrice,
                    ____13AAmt = minPrice.____13AAmt,
                    ____13AItemPrice = minPrice.____13AItemPrice,
                });
            }
        }

        /// <summary>BI层：将Merchandise类里包含的促销值转成PromotionTypeMap类型</summary>
        public static PromotionTypeMap GetPromotionTypeMap(SysLogChannel sysLogChannel, MerchandiseBase MerchandiseObj)
        {
            PromotionTypeMap result = null;
            // Returns null for a null merchandise; otherwise the cap comes from the stored
            // promotion limits.
            if (MerchandiseObj != null)
            {
                //取得库中的促销件数
                decimal sourceCounts = GetTheNumberOfItemsInThePromotionFromTheDatabase(sysLogChannel, MerchandiseObj);
                //取得商品的最佳优惠类型,特卖价如果等于0的时候则0，不等于则特卖
                decimal price = MerchandiseObj.SpecPrice == 0 ? MerchandiseObj.ItemPrice : MerchandiseObj.SpecPrice;

                result = new PromotionTypeMap()
                {
                    MaxBuyCount = sourceCounts,
                    PromotionType = MerchandiseObj.SpecFlag,
                    SalePrice = price
                };
                // The two 13A amounts are copied only for FreshMerchandise13 objects flagged
                // Is13A; CalResult carries them into each PromotionBuyMap built from this entry.
                if (MerchandiseObj is FreshMerchandise13)
                {
                    FreshMerchandise13 reqObj = (FreshMerchandise13)MerchandiseObj;
                    if (reqObj.Is13A)
                    {
                        result.____13AAmt = reqObj.ResAmt;
                        result.____13AItemPrice = reqObj.ItemPrice;
                    }
                }
            }
            return result;
        }

        /// <summary>BI层：没有促销信息时增加一项，数量为购买数，价格为进货价</summary>
        public static void GetNoPromotionBuyMapItem(decimal count, List<PromotionTypeMap> result, decimal salePrice)
        {
            // The empty PromotionType marks the regular-price entry; its cap is the full quantity
            // so it can absorb whatever the cheaper entries leave.
            result.Add(new PromotionTypeMap()
            {
                MaxBuyCount = count,
                PromotionType = "",
                SalePrice = salePrice
            });
        }

        #region 获取促销最佳的方式

        /// <summary>获取最佳促销方式的购买集合</summary>
        public static List<PromotionBuyMap> GetBuyMapList(SysLogChannel sysLogChannel, CombinationReq item)
        {
            List<PromotionTypeMap> result = GetAllPromotionTypeMap(sysLogChannel, item);
            List<PromotionBuyMap> PromotionBuyMaps = new List<PromotionBuyMap>();
            // CalResult removes used entries from result, which is local to this call.
            CalResult(PromotionBuyMaps, item.count, result);
            return PromotionBuyMaps;
        }

        /// <summary>BI层：获取批量的中特殊促销集合，按照顺序：假如通过组合促销创建出来的商品它的数量为6,团购数量为4,那么促销方式会生成三种促销方式</summary>
        public static List<PromotionTypeMap> GetAllPromotionTypeMap(SysLogChannel sysLogChannel, CombinationReq item)
        {
            List<PromotionTypeMap> result = new List<PromotionTypeMap>();
            //循环各个类型，最大购买量不为0的最佳促销集合
            foreach (string tempList in SinglePromotionTypeList)
            {
                // Each code gets its own request item and its own AbsMerchandise.Create call, so
                // the item, member and promotion lookups repeat once per code.
                BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, tempList);
                req.BranchNo = item.branchno;
                req.Count = item.count; 
                req.ItemSubNo = item.itemsubno;    
                req.VipNo = item.vipno;
                MerchandiseBase merObj = (MerchandiseBase)AbsMerchandise.Create(sysLogChannel, req);
                //将Merchandise类里包含的促销值转成PromotionTypeMap类型
                PromotionTypeMap item1 = GetPromotionTypeMap(sysLogChannel, merObj);
                // A cap of 0 also covers a promotion with neither limit set, as returned by
                // GetTheNumberOfItemsInThePromotionFromTheDatabase.
                if (!string.IsNullOrWhiteSpace(merObj.SpecFlag) && item1.MaxBuyCount != 0) { result.Add(item1); }
            }
            //获取n折特卖的采购项
            BasePromotionReqItem req1 = BasePromotionReqItem.Create(sysLogChannel, "");
            req1.BranchNo = item.branchno;
            req1.Count = item.count;
            req1.ItemSubNo = item.itemsubno;
            req1.VipNo = item.vipno;
            // The empty code matches no case in BasePromotionReqItem.Create, so this merchandise
            // loads no promotion; it supplies ItemPrice and is the item for the n-fold lookup.
            MerchandiseBase merObj1 = (MerchandiseBase)AbsMerchandise.Create(sysLogChannel, req1);

            GetNoPromotionBuyMapItem(item.count, result, merObj1.ItemPrice);
            // The full count is the quantity checked for n-fold groups.
            AbsNFoldSpecialBuyMapHelper.GetNFoldSpecialBuyMapItem(sysLogChannel, item, item.count, result, merObj1);
            return result;
        }


        /// <summary>获取组合购买剩余数量的最佳促销方式的购买集合</summary>
        public static List<PromotionBuyMap> GetBuyMapList(SysLogChannel sysLogChannel, CombinationReq4 item)
        {
            List<PromotionTypeMap> result = GetAllPromotionTypeMap(sysLogChannel, item);
            List<PromotionBuyMap> PromotionBuyMaps = new List<PromotionBuyMap>();
            // Only the remaining quantity is priced here.
            CalResult(PromotionBuyMaps, item.remaincount, result);
            return PromotionBuyMaps;
        }

        /// <summary>BI层：获取批量的中特殊促销集合，按照顺序：假如通过组合促销创建出来的商品它的数量为6,团购数量为4,那么促销方式会生成三种促销方式</summary>
        public static List<PromotionTypeMap> GetAllPromotionTypeMap(SysLogChannel sysLogChannel, CombinationReq4 item)
        {
            List<PromotionTypeMap> result = new List<PromotionTypeMap>();
            //循环各个类型，最大购买量不为0的最佳促销集合
            foreach (string tempList in SinglePromotionTypeList)
            {
                BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, tempList);
                req.BranchNo = ((CombinationReq)item).branchno;
                req.Count = item.remaincount; //组合购买只购买剩余的数量
                req.ItemSubNo = ((CombinationReq)item).itemsubno;
                req.VipNo = ((CombinationReq)item).vipno;
                MerchandiseBase merObj = (MerchandiseBase)AbsMerchandise.Create(sysLogChannel, req);
                //将Merchandise类里包含的促销值转成PromotionTypeMap类型
                PromotionTypeMap item1 = GetPromotionTypeMap(sysLogChannel, merObj);
                if (!string.IsNullOrWhiteSpace(merObj.SpecFlag) && item1.MaxBuyCount != 0) { result.Add(item1); }
            }
            //获取n折特卖的采购项
            BasePromotionReqItem req1 = BasePromotionReqItem.Create(sysLogChannel, "");
            req1.BranchNo = ((CombinationReq)item).branchno;
            req1.Count = item.remaincount;
            req1.ItemSubNo = ((CombinationReq)item).itemsubno;
            req1.VipNo = ((CombinationReq)item).vipno;
            MerchandiseBase merObj1 = (MerchandiseBase)AbsMerchandise.Create(sysLogChannel, req1);

            GetNoPromotionBuyMapItem(item.remaincount, result, merObj1.ItemPrice);
            // The regular entry is capped at remaincount, but the n-fold helper receives the full
            // count and, seeing a CombinationReq4, credits only the groups completed by the
            // remaining units.
            AbsNFoldSpecialBuyMapHelper.GetNFoldSpecialBuyMapItem(sysLogChannel, item, ((CombinationReq)item).count, result, merObj1);
            return result;
        }
        #endregion

        #region 生鲜获取促销最佳的方式

        /// <summary>获取生鲜商品最佳促销方式的购买集合</summary>
        public static List<PromotionBuyMap> GetBuyMapList(SysLogChannel sysLogChannel, List<CombinationFreshReq> item)
        {
            List<PromotionTypeMap> result = GetAllPromotionTypeMap(sysLogChannel, item);
            //获取需要购买的总数量
            decimal totalCount = item.Sum(r => r.realcount);
            List<PromotionBuyMap> PromotionBuyMaps = new List<PromotionBuyMap>();
            CalResult(PromotionBuyMaps, totalCount, result);
            return PromotionBuyMaps;
        }

        /// <summary>BI层：获取批量的中特殊促销集合，按照顺序：假如通过组合促销创建出来的商品它的数量为6,团购数量为4,那么促销方式会生成三种促销方式</summary>
        public static List<PromotionTypeMap> GetAllPromotionTypeMap(SysLogChannel sysLogChannel, List<CombinationFreshReq> item)
        {
            List<PromotionTypeMap> result = new List<PromotionTypeMap>();
            //循环各个类型，最大购买量不为0的最佳促销集合
            foreach (string tempList in SinglePromotionTypeList)
            {
                BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, tempList);
                // Branch, member and barcode come from the first entry only, the barcode from
                // realItemsubno rather than itemsubno, while the count is the summed realcount.
                req.BranchNo = ((CombinationReq)item.FirstOrDefault()).branchno;
                req.Count = item.Sum(r => r.realcount);
                req.ItemSubNo = item.FirstOrDefault().realItemsubno;
                req.VipNo = ((CombinationReq)item.FirstOrDefault()).vipno;
                // The cast requires the barcode to resolve to a FreshMerchandise object.
                FreshMerchandise merObj = (FreshMerchandise)AbsMerchandise.Create(sysLogChannel, req);
                //将Merchandise类里包含的促销值转成PromotionTypeMap类型
                PromotionTypeMap item1 = GetPromotionTypeMap(sysLogChannel, merObj);
                if (!string.IsNullOrWhiteSpace(merObj.SpecFlag) && item1.MaxBuyCount != 0) { result.Add(item1); }
            }
            Decimal totalRealcount = item.Sum(r => r.realcount);
            BasePromotionReqItem req1 = BasePromotionReqItem.Create(sysLogChannel, "");
            req1.BranchNo = ((CombinationReq)item.FirstOrDefault()).branchno;
            req1.Count = item.Sum(r => r.realcount);
            req1.ItemSubNo = item.FirstOrDefault().realItemsubno;
            req1.VipNo = ((CombinationReq)item.FirstOrDefault()).vipno;
            FreshMerchandise merObj1 = (FreshMerchandise)AbsMerchandise.Create(sysLogChannel, req1);
            // Fresh lists get the regular-price entry but no n-fold entry.
            GetNoPromotionBuyMapItem(totalRealcount, result, merObj1.ItemPrice);

            return result;
        }

        #endregion
    }
}
