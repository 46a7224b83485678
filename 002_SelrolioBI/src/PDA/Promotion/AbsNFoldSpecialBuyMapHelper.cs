/*
 * Adds an n-fold ("AF") candidate to a promotion list. It fetches the item's decuple promotion
 * record and, when the quantity covers at least one full buy_qty group, appends an entry whose cap
 * is that group count and whose price is new_saleprice.
 */
using System;
using System.Collections.Generic;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>n折特卖的比较类</summary>
    public class AbsNFoldSpecialBuyMapHelper
    {
        public static void GetNFoldSpecialBuyMapItem(SysLogChannel sysLogChannel, CombinationReq req, Decimal sourceCount, List<PromotionTypeMap> result, MerchandiseBase obj)
        {
            PosTspecPriceNew1 obj1 = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel).GetDecuplePromotion(obj.BranchId, obj.ItemSubNo, obj.ItemId);
            if (obj1 != null)
            {
                Decimal nsbCount = 0;
                //组合商品需要带入剩余购买数
                if (req is CombinationReq4)
                {
                    // CombinationReq4 is tested first because it also passes the plain
                    // CombinationReq test; its remaincount is truncated to a whole number here.
                    CombinationReq4 req1 = req as CombinationReq4;
                    nsbCount = NFoldSpecialBuyMapGeneralCombHelper_GetCount(sourceCount, obj1, (int)req1.remaincount);
                }
                else if (req is CombinationReq)
                {
                    nsbCount = NFoldSpecialBuyMapGenaralHelper_GetCount(sourceCount, obj1);
                }
                // Zero groups adds no entry.
                if (nsbCount != 0)
                {
                    Decimal price = obj1.new_saleprice;
                    result.Add(new PromotionTypeMap
                    {
                        MaxBuyCount = nsbCount,
                        PromotionType = "AF",
                        SalePrice = price
                    });
                }
            }
        }
        /// <summary>总数量为1时，判断是否够N件促销，按总数量</summary>
        private static int NFoldSpecialBuyMapGeneralCombHelper_GetCount(Decimal sourceCount, PosTspecPriceNew1 obj1, Int32 RemainCount)
        {
            // Quantities are scaled by 1000 and truncated to int, so values with up to three
            // decimals divide as integers. Example: sourceCount 7, buy_qty 3, RemainCount 4 gives
            // max 7000/3000 = 2 and actual 3000/3000 = 1, so 1 group is credited to the remaining
            // units.
            int max = (int)(sourceCount * 1000) / (int)(obj1.buy_qty * 1000);
            int actual = (int)((sourceCount - RemainCount) * 1000) / (int)(obj1.buy_qty * 1000);
            return max - actual;
        }
        /// <summary>总数量为1时，判断是否够N件促销</summary>
        private static int NFoldSpecialBuyMapGenaralHelper_GetCount(Decimal sourceCount, PosTspecPriceNew1 obj1)
        {
            return (int)(sourceCount * 1000) / (int)(obj1.buy_qty * 1000);
        }
    }
}
