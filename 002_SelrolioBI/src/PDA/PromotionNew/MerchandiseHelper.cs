/*
 * Turns a batch of PDA promotion request lines into priced Item records plus a list of per-line
 * errors. Member details are loaded once from the first line's VipNo, and the branch id from its
 * BranchNo. Both are copied onto every merchandise object built by AbsMerchandise.Create. Extended
 * item info and unit factors are then fetched in two batch queries for all lines. Each merchandise
 * is matched to its rows, priced and mapped to an Item, and in that mapping loop a failing line
 * goes to the error list without stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.PromotionNew
{
    public class MerchandiseHelper
    {
        public static Tuple<List<Item>, List<ErrorItemSubno>> GetItemList(SysLogChannel sysLogChannel,
                  List<BasePromotionReqItem> req)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();

            var di = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            var lstItem = new List<Item>();
            var errorItems = new List<ErrorItemSubno>();

            // Member and branch come only from the first request line and are applied to every
            // line in the batch.
            var vipInfo_Item = VipInfo_Item.Create(sysLogChannel, req.FirstOrDefault().VipNo);
            var branchId = di.GetBranchId(req.FirstOrDefault().BranchNo);
            var itemMerchandises = new List<AbsMerchandise>();
            foreach (var item in req)
            {
                AbsMerchandise absMerchandise = null;

                absMerchandise = AbsMerchandise.Create(sysLogChannel, item);

                absMerchandise.YhFlag = vipInfo_Item.YhFlag;
                absMerchandise.SaleWay = vipInfo_Item.SaleWay;
                absMerchandise.VipDiscount = vipInfo_Item.VipDiscount;
                absMerchandise.CardType = vipInfo_Item.CardType;
                absMerchandise.VipCardTypeId = vipInfo_Item.VipCardTypeId;
                absMerchandise.VipPrice = vipInfo_Item.VipPrice;

                absMerchandise.BranchId = branchId;
                absMerchandise.Order = item.Order;
                absMerchandise.GetRealItemSubNo(item.ItemSubNo);
                itemMerchandises.Add(absMerchandise);
            }

            // One query per lookup for the whole batch; each line later picks its own row by
            // item_id or item_subno, and FirstOrDefault passes null when no row matches or when
            // the list itself is null.
            var extInfoList = di.GetItemExtInfoList(itemMerchandises.Select(r => r.ItemId).ToList());
            var unitFactorList = di.GetUnitFactorList(itemMerchandises.Select(r => r.Input).ToList());

            foreach (var item in itemMerchandises)
            {
                try
                {
                    // Each stage logs its own name before rethrowing, so the outer catches below
                    // still turn the failure into an ErrorItemSubno for this line.
                    try
                    {
                        item.GetMerchandisExtendedInfo(extInfoList?.Where(r => r.item_id == item.ItemId).FirstOrDefault(),
                            unitFactorList?.Where(r => r.item_subno == item.Input).FirstOrDefault());
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(sysLogChannel, "PDA:MerchandiseHelper", "GetMerchandisExtendedInfo ex: " + ex.Message + ex.StackTrace + " ", "");
                        throw ex;
                    }
                    try
                    {
                        // Runs only after extended info is applied, since it works on the
                        // merchandise state filled in by that step.
                        item.ToComparePriceAndAssignLowestPriceToItemPrice();
                    }
                    catch (Exception ex)
                    {
                        SysLogHelper.Error(sysLogChannel, "PDA:MerchandiseHelper", "ToComparePriceAndAssignLowestPriceToItemPrice ex: " + ex.Message + ex.StackTrace + " ", "");
                        throw ex;
                    }
                    var _item = new Item();
                    _item.sup_id = item.SupId;
                    _item.unit_no = item.UnitNo;
                    _item.source_price = item.SourcePrice;
                    _item.sale_qty = item.Count;
                    // A positive special price wins: SpecPrice 8.5 gives sale_price 8.5, while
                    // SpecPrice 0 falls back to ItemPrice.
                    _item.sale_price = item.SpecPrice > 0 ? item.SpecPrice : item.ItemPrice;
                    _item.min_saleprice = item.MinSalePrice;
                    _item.res_item_subno = item.InputSubNo;
                    _item.item_subno = item.ItemSubNo1;
                    _item.item_size = item.ItemSize;
                    _item.item_no = item.ItemNo;
                    _item.item_name = item.ItemName;
                    // A blank or whitespace class id becomes 0. A non-numeric one makes int.Parse
                    // throw FormatException, which the generic catch records as an error for this
                    // line.
                    _item.item_clsid =int.Parse(string.IsNullOrWhiteSpace(item.ItemClsId) ?"0": item.ItemClsId);
                    _item.item_clsno = item.ItemClsNo;
                    _item.VipPrice = item.VipPrice;
                    _item.Id = item.Order;
                    _item.sale_qty = item.Count;
                    _item.item_size = item.ItemSize;
                    _item.item_brand = item.Brand;
                    _item.CtrlPriceFlag = item.CtrlPriceFlag;


                    // For fresh goods, a positive ResQty replaces the Count-based quantity. For
                    // example, Count 1 and ResQty 0.35 gives sale_qty 0.35. res_item is set for
                    // every fresh type except FreshMerchandise5.
                    if (item is FreshMerchandise)
                    {

                        var freshMerchandise = item as FreshMerchandise;
                        if (!(item is FreshMerchandise5))
                        { 
                            _item.res_item = freshMerchandise.ItemSubNo;
                        }
                        _item.res_amt = freshMerchandise.ResAmt;
                        if (freshMerchandise.ResQty > 0)
                        {
                            _item.sale_qty = freshMerchandise.ResQty;
                        }
                        if (item is FreshMerchandise18)
                        {
                            var freshMerchandise18 = item as FreshMerchandise18;
                            // IsNotToGetPCPrice true gives "0", otherwise "1".
                            _item.IsSpecPriceFlag = freshMerchandise18.IsNotToGetPCPrice ? "0" : "1";
                        }
                    }

                    //会员价等于售价，则标记为促销
                    if (BI.ZhongTai.ZhongTaiBI.IsZhongTai(sysLogChannel) && (_item.VipPrice == _item.sale_price))
                    {
                        // Only set on ZhongTai channels; on all other paths spec_flowid stays
                        // unassigned here.
                        _item.spec_flowid = "-4";
                    }
                    lstItem.Add(_item);
                }
                catch (CommodityPriceException ex)
                {
                    errorItems.Add(new ErrorItemSubno() { ItemSubNo = ex.ItemSubNo, Msg = ex.Msg });
                }
                catch (Exception ex)
                {
                    errorItems.Add(new ErrorItemSubno() { ItemSubNo = item.ItemSubNo, Msg = ex.Message });
                }
            }

            // The elapsed time covers the whole method, including the DI lookups and both loops.
            stopWatch.Stop();
            var t1 = stopWatch.ElapsedMilliseconds;
            SysLogHelper.Debug(sysLogChannel, "PDA:GetNewPromotion", "执行GetItemList，result0: " + JsonHelper.ToJsonStr(lstItem) + " ,result1:" + JsonHelper.ToJsonStr(errorItems) + ",执行总共使用了:" + t1 + "毫秒 ");

            return Tuple.Create(lstItem, errorItems);
        }
    }
}
