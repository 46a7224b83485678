/*
 * Prices the items of a sales order against promotions. The request list is split into three
 * kinds: Fresh18PCN, ComFresh and General. A helper for each kind derives its own request list and
 * asks PromotionEntry to price each entry. GetAllFangAn runs the helpers in a fixed order, and
 * they share one PromotionResp: each adds priced items, their amounts and error entries to it. The
 * group helpers turn one merchandise record into a SingleProductResp with good lines, split totals
 * and a TotalAmt. FreshGroupHelper also uses up the caller's source entries and buy-map lines as
 * it goes.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>
    /// Base helper that holds the log channel and sale-order object shared by every subclass. Its
    /// own GetPromotionFangAn does nothing, so a plain instance is only useful as the caller of
    /// GetAllFangAn.
    /// </summary>
    public class AbsFangAnHelper
    {
        /// <summary>
        /// Passed to every CombinationReqHelper, PromotionEntry and SysLogHelper call made by the
        /// subclasses.
        /// </summary>
        protected SysLogChannel _sysLogChannel;
        /// <summary>
        /// Resolved from the log channel through ObjectFactoryHelper by every factory method here.
        /// </summary>
        protected SaleOrderDI _saleOrderDI;

        /// <summary>
        /// Returns a base instance for running GetAllFangAn. Calling GetPromotionFangAn on it adds
        /// nothing to the response.
        /// </summary>
        public static AbsFangAnHelper CreateFangAn(SysLogChannel sysLogChannel)
        {
            return new AbsFangAnHelper { _sysLogChannel = sysLogChannel,
                _saleOrderDI=ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel)
            };
        }
        /// <summary>
        /// type must be one of the three strings in the switch, because the fields are assigned to
        /// the helper chosen there.
        /// </summary>
        public static AbsFangAnHelper Create(SysLogChannel sysLogChannel,string type)
        {
            AbsFangAnHelper helper = null;
            switch (type)
            {
                case "Fresh18PCN":
                    helper = new Fresh18PCNFangAnHelper();
                    break;
                case "ComFresh":
                    helper = new FreshFangAnHelper();
                    break;
                case "General":
                    helper = new GeneralFangAnHelper();
                    break;
            }
            // The fields are set once after the switch, so each case only has to pick the class.
            helper._sysLogChannel = sysLogChannel;
            helper._saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            return helper;
        }
        /// <summary>
        /// Each helper gets the full request list and derives its own subset. They run in the order
        /// Fresh18PCN, ComFresh, General, so ItemList follows that order and TotalAmt adds up
        /// across all three.
        /// </summary>
        public void GetAllFangAn(List<CombinationReq> req,PromotionResp singleProductPromotionFangAn)
        {
            var typeList = new List<string> { "Fresh18PCN", "ComFresh", "General"};
            foreach(var type in typeList)
            {
                // A fresh helper is made for each type, reusing this instance's log channel.
                var helper= Create(_sysLogChannel, type);
                helper.GetPromotionFangAn(req, singleProductPromotionFangAn);
            }
           
        }
        /// <summary>
        /// Subclasses override this to fill the shared response. The base version leaves it
        /// unchanged.
        /// </summary>
        public virtual void GetPromotionFangAn(List<CombinationReq> req, PromotionResp singleProductPromotionFangAn)
        {
        }
   

    }
    /// <summary>
    /// Shared flow for the Fresh18PCN and General kinds: GetFangAn calls the virtual GetProductResp
    /// and merges its result into the response.
    /// </summary>
    public class GeneralFresh18PCNBase: AbsFangAnHelper
    {
        public void GetFangAn(PromotionResp singleProductPromotionFangAn, CombinationReq item)
        {
            // Each request is wrapped in its own try, so one failing item does not stop the
            // caller's loop over the remaining items.
            try
            {
                //根据产品查询分割
                var result = GetProductResp(item);
                // The priced item is appended and its TotalAmt is added to the running response
                // total.
                singleProductPromotionFangAn.ItemList.Add(result);
                singleProductPromotionFangAn.TotalAmt += result.TotalAmt;
            }
            catch (CommodityPriceException ex)
            {
                // A price exception becomes an ErrorItem carrying the item sub number and message,
                // so the caller can see which item failed. It is also logged.
                var errorItem = new ErrorItem();
                errorItem.ItemSubNo = ex.ItemSubNo;
                errorItem.Msg = ex.Msg;
                singleProductPromotionFangAn.ErrorItemList.Add(errorItem);
                SysLogHelper.Error(_sysLogChannel, "PDA:SalepromotionMain GetSingleFreshProductResp:", ex.Message, "");
            }
            catch (Exception ex)
            {
                // Any other exception is only logged; no ErrorItem is recorded for it.
                SysLogHelper.Error(_sysLogChannel, "PDA:SalepromotionMain GetSingleFreshProductResp:", ex.Message, "");
            }
        }
        /// <summary>
        /// Overridden by each subclass to call the PromotionEntry method for its kind.
        /// </summary>
        public virtual SingleProductResp GetProductResp(CombinationReq item)
        {
            return null;
        }

    }
    public class Fresh18PCNFangAnHelper : GeneralFresh18PCNBase
    {
        
        /// <summary>
        /// Builds a ready instance directly, without going through the type switch in the base
        /// Create.
        /// </summary>
        public static Fresh18PCNFangAnHelper Create(SysLogChannel sysLogChannel)
        {
            return new Fresh18PCNFangAnHelper
            {
                _sysLogChannel = sysLogChannel,
                _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel)
            };
        }
        public override void GetPromotionFangAn(List<CombinationReq> req, PromotionResp singleProductPromotionFangAn)
        {
            // The Fresh18PCN subset is derived from the full request list; each entry is then
            // priced and merged on its own.
            var freshReqlist = CombinationReqHelper.GetFresh18PCNReqList(_sysLogChannel, req);
            //生成生鲜结果
            foreach (var item in freshReqlist)
            {
                GetFangAn(singleProductPromotionFangAn, item);
            }
        }
        /// <summary>
        /// Prices one Fresh18PCN request through PromotionEntry.
        /// </summary>
        public override SingleProductResp GetProductResp(CombinationReq item)
        {
            return PromotionEntry.GetSingleFresh18PCNProductResp(_sysLogChannel, item);
        }
    }
    public class GeneralFangAnHelper : GeneralFresh18PCNBase
    {
        /// <summary>
        /// Builds a ready General helper with the same two fields set.
        /// </summary>
        public static GeneralFangAnHelper Create(SysLogChannel sysLogChannel)
        {
            return new GeneralFangAnHelper
            {
                _sysLogChannel = sysLogChannel,
                _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel)
            };
        }
        public override void GetPromotionFangAn(List<CombinationReq> req, PromotionResp singleProductPromotionFangAn)
        {
            // The General subset is derived from the full request list.
            var generalReqlist = CombinationReqHelper.GetGeneratalReqList(_sysLogChannel, req);
            foreach (var item in generalReqlist)
            {
                GetFangAn(singleProductPromotionFangAn, item);
            }
        }
        /// <summary>
        /// Prices one General request through PromotionEntry.
        /// </summary>
        public override SingleProductResp GetProductResp(CombinationReq item)
        {
            return PromotionEntry.GetSingleGeneralProductResp(_sysLogChannel, item);
        }
    }
    /// <summary>
    /// The ComFresh entries here are key/value pairs, each holding a list of CombinationFreshReq.
    /// For that reason this helper has its own GetFangAn instead of inheriting the single-request
    /// one.
    /// </summary>
    public class FreshFangAnHelper : AbsFangAnHelper
    {
        public static FreshFangAnHelper Create(SysLogChannel sysLogChannel)
        {
            return new FreshFangAnHelper
            {
                _sysLogChannel = sysLogChannel,
                _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel)
            };
        }
        public override void GetPromotionFangAn(List<CombinationReq> req, PromotionResp singleProductPromotionFangAn)
        {
            // Each entry of the derived list is passed whole, key and list together, to GetFangAn.
            var comlist = CombinationReqHelper.GetFreshReqList(_sysLogChannel, req);
            foreach (var item in comlist)
            {
                GetFangAn(singleProductPromotionFangAn, item);
            }
        }

        /// <summary>
        /// Uses the same merge and error handling as the base GetFangAn, but prices a whole
        /// key/value group in one call.
        /// </summary>
        public void GetFangAn(PromotionResp singleProductPromotionFangAn,KeyValuePair<string,List<CombinationFreshReq>>item)
        {
            try
            {
                //根据产品查询分割
                var result = PromotionEntry.GetSingleFreshProductResp(_sysLogChannel, item);
                singleProductPromotionFangAn.ItemList.Add(result);
                singleProductPromotionFangAn.TotalAmt += result.TotalAmt;
            }
            catch (CommodityPriceException ex)
            {
                var errorItem = new ErrorItem();
                errorItem.ItemSubNo = ex.ItemSubNo;
                errorItem.Msg = ex.Msg;
                singleProductPromotionFangAn.ErrorItemList.Add(errorItem);
                SysLogHelper.Error(_sysLogChannel, "PDA:SalepromotionMain GetSingleFreshProductResp:", ex.Message, "");
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:SalepromotionMain GetSingleFreshProductResp:", ex.Message, "");
            }
        }
    }
    /// <summary>
    /// Base for the group helpers, which share the total recalculation.
    /// </summary>
    public class AbsGroupHelper
    {

        /// <summary>
        /// Overwrites TotalAmt with the sum of the GoodList amounts, so it must run after all goods
        /// are added. An empty list gives 0; goods of 3.50 and 1.25 give 4.75.
        /// </summary>
        public void CalculateTheTotalAmountOfTheAllListOfItemsInTheResultSet(SingleProductResp result)
        {
            result.TotalAmt = result.GoodList
            .Select(r => r.Amt).Sum();
        }

    }
    public class GeneralGruopHelper : AbsGroupHelper
    {
        /// <summary>
        /// Each entry becomes one good line in AddGoodItem.
        /// </summary>
        public List<PromotionBuyMap> PromotionBuyMapList { get; set; }

        public static GeneralGruopHelper Create(List<PromotionBuyMap> PromotionBuyMapList)
        {
            return new GeneralGruopHelper
            {
                PromotionBuyMapList = PromotionBuyMapList
            };
        }

        /// <summary>
        /// Uses SpecPrice as SalePrice unless it is 0, in which case ItemPrice is used. Res fields
        /// are set to "0" and 0 because this path is not fresh. The result is also stored on
        /// obj.PromotionResult.
        /// </summary>
        public SingleProductResp GetGruopedSingleProductResp(MerchandiseBase obj)
        {
            SingleProductResp result = new SingleProductResp()
            {
                ItemNo = obj.ItemNo,
                ItemSubNo = obj.Input,
                ItemName = obj.ItemName,
                UnitNo = obj.UnitNo,
                ItemSize = obj.ItemSize,
                SourcePrice = obj.SourcePrice,
                SalePrice = obj.SpecPrice == 0 ? obj.ItemPrice : obj.SpecPrice,
                SpecFlag = obj.SpecFlag,
                SpecFlagId = obj.SpecFlagId,
                DeductRate = obj.DeductRate,
                ResItem = "0",
                ResQty = 0,
                ResAmt = 0,
                MinSalePrice = obj.MinSalePrice,
                ItemClsNo = obj.ItemClsNo,
                GoodList = new List<GoodItem>(),
                TotalAmt = 0m,
                IsFresh = false
            };
            // Count 3 at SourcePrice 2.50 gives a SourceAmt of 7.50.
            result.SourceAmt = obj.Count * result.SourcePrice;
            AddGoodItem(result);
            CalculateTheTotalAmountOfTheAllListOfItemsInTheResultSet(result);
            obj.PromotionResult = result;
            return result;
        }
        /// <summary>
        /// Adds one good per buy-map entry. BuyCount is rounded to 3 places and SalePrice to 2, and
        /// their product to 4. For example, 1.2345 becomes 1.235 and 9.995 becomes 10.00, giving an
        /// Amt of 12.35. Qty and SalePrice on the good keep the unrounded values.
        /// </summary>
        public void AddGoodItem(SingleProductResp result)
        {
            foreach(var item in this.PromotionBuyMapList)
            {
                var itemSalePrice = Math.Round(item.BuyCount, 3, MidpointRounding.AwayFromZero)*Math.Round(item.SalePrice, 2, MidpointRounding.AwayFromZero);
                var good = new GeneralGoodItem
                {
                    ItemSubNo = result.ItemSubNo,
                    Qty = item.BuyCount,
                    SourcePrice = result.SourcePrice,
                    SalePrice = item.SalePrice,
                    SpecFlag = item.PromotionType,
                    Amt = Math.Round(itemSalePrice, 4, MidpointRounding.AwayFromZero),
                };
                // Entries with a blank PromotionType count toward NoSpecialTotalAmt; all others
                // count toward SpecialTotalAmt.
                if (string.IsNullOrWhiteSpace(item.PromotionType))
                {
                    result.NoSpecialTotalAmt += good.Amt;
                }
                else
                {
                    result.SpecialTotalAmt += good.Amt;
                }
                
                result.GoodList.Add(good);
            }
            
        }
       
    }
    public class Fresh18PCNGroupNHelper : AbsGroupHelper
    {
       

        /// <summary>
        /// Holds no state, so the factory only creates an instance.
        /// </summary>
        public static Fresh18PCNGroupNHelper Create()
        {
            return new Fresh18PCNGroupNHelper
            {
            };
        }
        /// <summary>
        /// parm must be a FreshMerchandise, because the cast result is used directly. ResItem,
        /// ResQty and ResAmt come from the merchandise record, and IsFresh is true.
        /// </summary>
        public SingleProductResp GetGruopedSingleProductResp(MerchandiseBase parm,CombinationReq item)
        {
            var obj =parm as FreshMerchandise;
            SingleProductResp result = new SingleProductResp()
            {
                ItemNo = obj.ItemNo,
                ItemSubNo = obj.ItemSubNo,
                ItemName = obj.ItemName,
                UnitNo = obj.UnitNo,
                ItemSize = obj.ItemSize,
                SourcePrice = obj.SourcePrice,
                SalePrice = obj.SpecPrice == 0 ? obj.ItemPrice : obj.SpecPrice,
                SpecFlag = obj.SpecFlag,
                SpecFlagId = obj.SpecFlagId,
                DeductRate = obj.DeductRate,
                ResItem = obj.ItemSubNo,
                ResQty = obj.ResQty,
                ResAmt = obj.ResAmt,
                MinSalePrice = obj.MinSalePrice,
                ItemClsNo = obj.ItemClsNo,
                GoodList = new List<GoodItem>(),
                TotalAmt = obj.ResAmt,
                IsFresh = true
            };
            // The item count is truncated to an int. ResQty 0.5 at SourcePrice 20 with a count of
            // 3 gives a SourceAmt of 30.
            result.SourceAmt = result.ResQty * result.SourcePrice * (int)item.count;
            SetResResult(obj, result, item);
            result.TotalAmt = result.ResAmt;
            CalculateTheTotalAmountOfTheAllListOfItemsInTheResultSet(result);
            obj.PromotionResult = result;
            return result;
        }
        /// <summary>
        /// Adds (int)item.count identical goods, so a count of 0 or less adds none. Each good's Amt
        /// is ResQty times ResPrice rounded to 2 places. With ResQty 0.5 and ResPrice 18.005
        /// (rounded to 18.01), each Amt is 9.005, and a count of 2 adds 18.01. All of these goods
        /// go to NoSpecialTotalAmt.
        /// </summary>
        public void SetResResult(FreshMerchandise obj, SingleProductResp result, CombinationReq item)
        {
            for (int i = 0; i < (int)item.count; i++)
            {
                var good = new FreshGoodItem
                {
                    ItemSubNo = result.ItemSubNo,
                    SpecFlag = result.SpecFlag,
                    Qty = result.ResQty,
                    SalePrice = result.SalePrice,
                    SourcePrice = result.SourcePrice,
                    Amt = Math.Round(result.ResQty, 10, MidpointRounding.AwayFromZero) * Math.Round(obj.ResPrice, 2, MidpointRounding.AwayFromZero),
                };
                result.GoodList.Add(good);
                result.NoSpecialTotalAmt += good.Amt;
            }
        }
        
        
    }
    public class FreshGroupHelper : AbsGroupHelper
    {
        /// <summary>
        /// Shared buy-map lines. Their BuyCount values are reduced during allocation, because the
        /// per-call copy holds the same objects.
        /// </summary>
        public List<PromotionBuyMap> PromotionBuyMapList { get; set; }

        public static FreshGroupHelper Create( List<PromotionBuyMap> PromotionBuyMapList)
        {
            return new FreshGroupHelper
            {
                PromotionBuyMapList = PromotionBuyMapList
            };
        }

        /// <summary>
        /// Allocates the source entries against the buy-map lines. The buy-map list is copied so
        /// that removing used lines does not shrink PromotionBuyMapList. sourceList belongs to the
        /// caller and is changed in place: entries are removed and their realcount is reduced.
        /// </summary>
        public SingleProductResp GetGruopedSingleProductResp(FreshMerchandise obj, List<CombinationFreshReq> sourceList)
        {
            SingleProductResp result = new SingleProductResp()
            {
                ItemNo = obj.ItemNo,
                ItemSubNo = obj.Input,
                ItemName = obj.ItemName,
                UnitNo = obj.UnitNo,
                ItemSize = obj.ItemSize,
                SourcePrice = obj.SourcePrice,
                SalePrice = obj.SpecPrice == 0 ? obj.ItemPrice : obj.SpecPrice,
                SpecFlag = obj.SpecFlag,
                SpecFlagId = obj.SpecFlagId,
                DeductRate = obj.DeductRate,
                ResItem = obj.ItemSubNo,
                ResQty = obj.ResQty,
                ResAmt = obj.ResAmt,
                MinSalePrice = obj.MinSalePrice,
                ItemClsNo = obj.ItemClsNo,
                GoodList = new List<GoodItem>(),
                TotalAmt = obj.ResAmt,
                IsFresh = true
            };
            // This path uses the merchandise Count, not ResQty.
            result.SourceAmt = obj.Count * result.SourcePrice;
            var _PromotionBuyMapList = new List<PromotionBuyMap>();
            foreach (var promotionBuyMap1 in this.PromotionBuyMapList)
            {
                _PromotionBuyMapList.Add(promotionBuyMap1);
            }
            // A FreshMerchandise13 with Is13A takes the single-line path, but only when there is
            // exactly one source entry and one buy-map line. Every other case uses the general
            // allocation.
            if (obj is FreshMerchandise13)
            {
                FreshMerchandise13 fresh13 = (FreshMerchandise13)obj;
                if (fresh13.Is13A && sourceList != null && sourceList.Count == 1 && _PromotionBuyMapList.Count == 1)
                {
                    AddGoodItem2(result, sourceList, _PromotionBuyMapList, fresh13.ResAmt, fresh13.ItemPrice);
                    CalculateTheTotalAmountOfTheAllListOfItemsInTheResultSet(result);
                    obj.PromotionResult = result;
                    return result;
                }
            }
            AddGoodItem(result,sourceList,_PromotionBuyMapList);
            CalculateTheTotalAmountOfTheAllListOfItemsInTheResultSet(result);
            obj.PromotionResult = result;
            return result;
        }
        /// <summary>
        /// Prices the whole realcount of the one source entry at the promotion price, with Qty
        /// rounded to 3 places and Amt to 4. It then removes the source entry and reduces BuyCount
        /// by the quantity used.
        /// </summary>
        public void AddGoodItem2(SingleProductResp result, List<CombinationFreshReq> sourceList, List<PromotionBuyMap> promoList,decimal _____013Amt, decimal ____013ItemPrice)
        {
            // If either list is empty, no good line is added.
            var promoItem = promoList.FirstOrDefault();
            var sourceItem = sourceList.FirstOrDefault();
            if (promoItem == null ||  sourceItem == null)
            {
                return ;
            }
            
            var good = new GeneralGoodItem
            {
                ItemSubNo = sourceItem.itemsubno,
                Qty = Math.Round(sourceItem.realcount,3, MidpointRounding.AwayFromZero),
                SourcePrice = result.SourcePrice,
                SalePrice = promoItem.SalePrice,
                SpecFlag = promoItem.PromotionType,
                Amt = Math.Round(sourceItem.realcount * promoItem.SalePrice,4, MidpointRounding.AwayFromZero),
            };
            //13A 金额计算转为原价计算
            if (____013ItemPrice == promoItem.SalePrice)
            {
                // When the passed item price matches the promotion sale price, the passed amount
                // (fresh13.ResAmt from the caller) replaces the computed Amt.
                good.Amt = _____013Amt;
            }

            // Entries with a blank PromotionType count as non-special; all others count as
            // special.
            if (string.IsNullOrWhiteSpace(promoItem.PromotionType))
            {
                result.NoSpecialTotalAmt += good.Amt;
            }
            else
            {
                result.SpecialTotalAmt += good.Amt;
            }
            result.GoodList.Add(good);
            sourceList.RemoveAt(0);
            promoItem.BuyCount -= sourceItem.realcount;
        }
        /// <summary>
        /// Recursively matches the first source entry against the first buy-map line and stops when
        /// either list is empty. Example: realcount 5 against lines of 2 at 3.00 and 10 at 4.00.
        /// The first line is used in full (Qty 2, Amt 6), leaving realcount 3. That remainder then
        /// takes part of the second line (Qty 3, Amt 12) and leaves that line's BuyCount at 7.
        /// </summary>
        public void AddGoodItem(SingleProductResp result, List<CombinationFreshReq> sourceList, List<PromotionBuyMap> promoList)
        {
            var promoItem = promoList.FirstOrDefault();
            var sourceItem = sourceList.FirstOrDefault();
            if (promoItem == null || sourceItem == null)
            {
                return;
            }
            
            // When the source covers the whole line, the line is used up and removed, and the same
            // source entry carries its remainder into the next line.
            if (sourceItem.realcount >= promoItem.BuyCount)
            {
                var good = new GeneralGoodItem
                {
                    ItemSubNo = sourceItem.itemsubno,
                    Qty = (promoItem.BuyCount),
                    SourcePrice = result.SourcePrice,
                    SalePrice = promoItem.SalePrice,
                    SpecFlag = promoItem.PromotionType,
                    Amt =Math.Round(promoItem.BuyCount * promoItem.SalePrice, 4, MidpointRounding.AwayFromZero)
                };
                if (string.IsNullOrWhiteSpace(promoItem.PromotionType))
                {
                    result.NoSpecialTotalAmt += good.Amt;
                }
                else
                {
                    result.SpecialTotalAmt += good.Amt;
                }
                result.GoodList.Add(good);
                // If realcount equals BuyCount it drops to 0 here, and that source entry is then
                // matched against the next line.
                sourceItem.realcount -=  promoItem.BuyCount;
                promoList.RemoveAt(0);
            }
            else
            {
                // When the source is smaller than the line, the source is used up and removed, and
                // the line keeps its remaining BuyCount for the next source entry.
                var good = new GeneralGoodItem
                {
                    ItemSubNo = sourceItem.itemsubno,
                    Qty = Math.Round(sourceItem.realcount, 3, MidpointRounding.AwayFromZero),
                    SourcePrice = result.SourcePrice,
                    SalePrice = promoItem.SalePrice,
                    SpecFlag = promoItem.PromotionType,
                    Amt = Math.Round(sourceItem.realcount * promoItem.SalePrice, 4, MidpointRounding.AwayFromZero)
                };
                if (string.IsNullOrWhiteSpace(promoItem.PromotionType))
                {
                    result.NoSpecialTotalAmt += good.Amt;
                }
                else
                {
                    result.SpecialTotalAmt += good.Amt;
                }
                result.GoodList.Add(good);
                sourceList.RemoveAt(0);
                promoItem.BuyCount -= sourceItem.realcount;
            }
            // Each call removes either one source entry or one buy-map line, so the recursion
            // depth is at most the two list lengths combined.
            AddGoodItem(result, sourceList, promoList);
        }
        

    }
}
