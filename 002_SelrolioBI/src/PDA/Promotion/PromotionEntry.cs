/*
 * Provides static entry points for single-item promotion queries. Each copies branch, count, item
 * code and VIP number from an incoming request into a BasePromotionReqItem. It then builds the
 * merchandise through AbsMerchandise.Create and passes it to a group helper that produces the
 * SingleProductResp. The variants differ in where the count comes from, whether buy maps are
 * loaded, and which helper is used.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using System.Collections.Generic;
using System.Linq;

namespace Selrolio.BI.PDA.Promotion
{
    public class PromotionEntry
    {
        /// <summary>
        /// 获取单件的普通商品促销信息
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static SingleProductResp GetSingleGeneralProductResp(SysLogChannel sysLogChannel, CombinationReq item)
        {
            // Buy maps are loaded from the raw request before any merchandise is built.
            var buyMaps = AbsPromotionBuyMapHelper.GetBuyMapList(sysLogChannel, item);
            BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, "");
            req.BranchNo = item.branchno;
            req.Count = item.count;
            req.ItemSubNo = item.itemsubno;
            req.VipNo = item.vipno;
            var merchandise = AbsMerchandise.Create(sysLogChannel, req);
            // If the created merchandise is not a MerchandiseBase, "as" yields null and that null
            // is passed on.
            return GeneralGruopHelper.Create(buyMaps).GetGruopedSingleProductResp(merchandise as MerchandiseBase);
        }

        /// <summary>
        /// 获取单件的普通商品组合促销信息
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static SingleProductResp GetSingleGeneralCombProductResp(SysLogChannel sysLogChannel, CombinationReq4 item)
        {
            var buyMaps = AbsPromotionBuyMapHelper.GetBuyMapList(sysLogChannel, item);
            BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, "");
            req.BranchNo = item.branchno;
            // The count comes from the remaining count rather than the full count.
            req.Count = item.remaincount;
            req.ItemSubNo = item.itemsubno;
            req.VipNo = item.vipno;
            var merchandise = AbsMerchandise.Create(sysLogChannel, req);
            return GeneralGruopHelper.Create(buyMaps).GetGruopedSingleProductResp(merchandise as MerchandiseBase);
        }

        /// <summary>
        /// 获取单个18位商品的组合促销信息
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static SingleProductResp GetSingleFresh18PCNProductResp(SysLogChannel sysLogChannel, CombinationReq item)
        {
            BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, "");
            req.BranchNo = item.branchno;
            req.Count = item.count;
            req.ItemSubNo = item.itemsubno;
            req.VipNo = item.vipno;
            // No buy maps are loaded here; the helper receives the raw request item alongside the
            // merchandise.
            var merchandise = AbsMerchandise.Create(sysLogChannel, req) as MerchandiseBase;
            return Fresh18PCNGroupNHelper.Create().GetGruopedSingleProductResp(merchandise, item);
        }

        /// <summary>
        /// 获取单个商品的组合促销信息
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static SingleProductResp GetSingleFreshProductResp(SysLogChannel sysLogChannel, KeyValuePair<string, List<CombinationFreshReq>> item)
        {
            BasePromotionReqItem req = BasePromotionReqItem.Create(sysLogChannel, "");
            // The group must be non-empty, or FirstOrDefault returns null and dereferencing it
            // throws NullReferenceException. Branch, code and VIP number come from the first entry
            // only.
            req.BranchNo = item.Value.FirstOrDefault().branchno;
            // Count totals realcount over every entry; for example, entries of 2 and 3 give 5.
            req.Count = item.Value.Sum(r => r.realcount);
            req.ItemSubNo = item.Value.FirstOrDefault().itemsubno;
            req.VipNo = item.Value.FirstOrDefault().vipno;
            // A result that isn't FreshMerchandise becomes null here.
            var merchandise = AbsMerchandise.Create(sysLogChannel, req) as FreshMerchandise;
            // Buy maps are built from the whole list of entries, not just the first.
            return FreshGroupHelper.Create(AbsPromotionBuyMapHelper.GetBuyMapList(sysLogChannel, item.Value))
                .GetGruopedSingleProductResp(merchandise, item.Value);
        }
    }
}
