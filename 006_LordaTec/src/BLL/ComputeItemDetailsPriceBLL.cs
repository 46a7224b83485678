/*
 * Prices a scanned point-of-sale basket for one branch and member, and returns the priced lines,
 * the failed scans and the basket totals. GetItemDetailsPrice loads settings and promotion tables
 * into the instance fields and the cache, and loads the member, optionally overriding the member
 * class discount. LoadItemSellDetailEntry then decodes each scan (a plain barcode, or a 13- or
 * 18-character scale label) into an ItemSellDetailEntry, which VaildItem checks and LoadItem
 * fills. UpdateItemPrice applies tier prices, multiple specials and label-price repricing once per
 * item, barcode and quantity-sign group. Combination, category quantity, full-discount,
 * specified-item and whole-store promotions then run in that order over the same shared list; each
 * later stage filters on the ItemPriceStatus letters the earlier ones wrote. The other public
 * methods read fields that only GetItemDetailsPrice assigns, so it must run first on an instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.PDA;
using LordaTec.CommonUtil;
using LordaTec.DAO;
using LordaTec.Model;
using Item = LordaTec.Model.Item;

namespace LordaTec.BLL
{
    /// <summary>
    /// Holds per-request state in fields. The fields stay null until GetItemDetailsPrice assigns
    /// them, so calling LoadItemSellDetailEntry, UpdateItemPrice or the promotion methods on a
    /// fresh instance dereferences null.
    /// </summary>
    public class ComputeItemDetailsPriceBLL
    {
        /// <summary>
        /// Carries one promotion row's per-member join limits into VipCanJoinPromotion. A day limit
        /// and month limit of zero together mean the member may join without any history lookup.
        /// </summary>
        public class PromotionVipLimitEntity
        {
            public string PromotionId { get; set; }
            public int DayLimit { get; set; }
            public int MonthLimit { get; set; }
        }
        /// <summary>
        /// Passed to every DAO, BLL factory and cache call, so all lookups made during one pricing
        /// request share this channel.
        /// </summary>
        SysLogChannel _custBr = null;
        SysSettingBLL _sysBll = null;
        /// <summary>
        /// Settings list fetched by key list and stored in the cache under "SysSetting";
        /// LoadItemSellDetailEntry reads individual settings through _sysBll rather than through
        /// this list.
        /// </summary>
        List<SysSetting> _sysSettingDt = null;
        /// <summary>
        /// Branch promotion table, fetched per request and cached under "PromotionTable" before the
        /// promotion objects refresh their caches.
        /// </summary>
        DataTable _promotionTable = null;
        DataTable _promotionOutsideItem = null;
        PromotionDao _proDao = null;
        PromotionBLL _proBll = null;
        ItemBLL _itemBll = null;

        public ComputeItemDetailsPriceBLL(SysLogChannel custBr)
        {
            // Only stores the channel; none of the helper objects exist yet.
            _custBr = custBr;
        }

        public PromotionModel GetItemDetailsPrice(ItemPriceReq2 ssc_in, bool openYs, string type_no, string preferentialType, double discount)
        {
            // The request's branch and member ids drive every later promotion query.
            var BranchId = ssc_in.branchno;
            var VipId = ssc_in.vipno;
            // A quoted, comma-separated key list handed as one string to GetSysSettingByIds.
            var sysid = @"'Fresh_BarCode_Mark','Fresh_13ScalesCode_Flag','Fresh_Weight_Int','Fresh_Money_Decimal','Fresh_SendScales_SpecialPrice','Fresh_GetWeightIndex','Retail_Balance_NoDiscount','Retail_Balance_Min'";

            // These helpers must be assigned before LoadItemSellDetailEntry runs, because it reads
            // settings through _sysBll and looks items up through _itemBll and _proBll.
            _sysBll = ObjectFactoryHelper<SysSettingBLL>.GetInstrance(_custBr);
            _proDao = ObjectFactoryHelper<PromotionDao>.GetInstrance(_custBr);
            _sysSettingDt = _sysBll.GetSysSettingByIds(sysid);
            // The tables go into the cache before the two RefreshCache calls below run, so the
            // refresh works with this request's branch data.
            CacheHelper.Set(_custBr, "SysSetting", _sysSettingDt);
            _promotionTable = _proDao.GetPromotionTable(BranchId);
            CacheHelper.Set(_custBr, "PromotionTable", _promotionTable);
            _promotionOutsideItem = _proDao.GetPromotionOutsideItem();
            CacheHelper.Set(_custBr, "PromotionOutsideItem", _promotionOutsideItem);
            _proBll = ObjectFactoryHelper<PromotionBLL>.GetInstrance(_custBr);
            _itemBll = ObjectFactoryHelper<ItemBLL>.GetInstrance(_custBr);
            _proBll.RefreshCache();
            _proDao.RefreshCache();

            // The member's class is attached here because later pricing reads vipMain.VipClsMode
            // for discount flags, type and rate.
            var vipMain = new VipDao(_custBr).Load(VipId);
            vipMain.VipClsMode = new VipClsDao(_custBr).Load(vipMain.VipClsId);

            // With openYs set, the caller's class id, preferential type and discount replace the
            // stored class values for this request only. Type "2" is treated as "0", and type "1"
            // takes a percentage, e.g. 85 becomes 0.85.
            if (openYs)
            {
                // The chained assignment sets both the member's class id and the class object's Id
                // to type_no.
                vipMain.VipClsId = vipMain.VipClsMode.Id = type_no;

                if (preferentialType == "2")
                {
                    preferentialType = "0";
                }
                else if (preferentialType == "1")
                {
                    discount = discount / 100;
                }
                vipMain.VipClsMode.PreferentialType = preferentialType;
                vipMain.VipClsMode.Discount = discount;
            }

            // Holds one entry per requested item in request order, error entries included.
            // UpdateItemPrice may append further entries after them.
            var itemSdeList = LoadItemSellDetailEntry(ssc_in);

            // An empty basket skips single-item pricing, but the promotion stages and totals still
            // run and produce zero sums.
            if (itemSdeList.Count() > 0)
            {
                // A snapshot of the first N entries (the original scan positions), so lines that
                // UpdateItemPrice appends during the loop are not visited again as sources.
                var sourceList = itemSdeList.Take(ssc_in.itemlist.Count).ToList();
                for (var i = 0; i < ssc_in.itemlist.Count; i++)
                {
                    // Error entries have no item id or price and are never repriced.
                    if (sourceList[i].IsError)
                    {
                        continue;
                    }
                    var cur = sourceList[i];
                    // UpdateItemPrice prices every A/B line of a group at once, so only the first
                    // valid scan of each item, barcode and quantity-sign group triggers it.
                    // Example: scans A(2), A(3), A(-1) call it for the first scan (positive group)
                    // and the third (negative group).
                    if (sourceList.Take(i).Any(a => !a.IsError && a.ItemId == cur.ItemId && a.Barcode == cur.Barcode && (a.ItemQty > 0) == (cur.ItemQty > 0)))
                    {
                        continue;
                    }

                    // IndexOf returns the position of this same object in the full list, because
                    // entries are reference objects.
                    UpdateItemPrice(itemSdeList, itemSdeList.IndexOf(cur), BranchId, vipMain, openYs);
                }
            }

            // 检查分量促销、组合促销等
            CheckOutPromotion(BranchId, vipMain, itemSdeList);

            var promotionModel = new PromotionModel();
            // Each line is rounded to two decimals through an "f2" string before summing, so the
            // totals match the rounded per-line subtotals. Example: retail 3.333 × 3 = 9.999
            // contributes 10.00.
            promotionModel.SourceAmt = itemSdeList.Sum(a => BaseUtil.VarToDecimal((a.RetailPrice * a.ItemQty).ToString("f2")));  // 标价
            promotionModel.SaleAmt = itemSdeList.Sum(a => BaseUtil.VarToDecimal(a.ItemPriceSum.ToString("f2"))); // 售价
            // The difference between list-price and sale totals; promotions that lower
            // ItemPriceSum raise it.
            promotionModel.ReduceAmt = BaseUtil.VarToDecimal(promotionModel.SourceAmt - promotionModel.SaleAmt); // 省
            // Only valid lines become output items, numbered from 1 in list order, including
            // entries appended by promotions.
            promotionModel.ItemList = ChangeItemSellPromotion(itemSdeList.Where(a => !a.IsError).ToList());
            // Each failed scan is reported with its scanned code and the message set by VaildItem
            // or by decoding.
            promotionModel.ErrorItemList = itemSdeList.Where(x => x.IsError).Select(x => new ErrorItemSubno() { ItemSubNo = x.itemsubno, Msg = x.ErrorMessage }).ToList();

            return promotionModel;
        }

        /// <summary>
        /// 载入销售商品明细
        /// </summary>
        public List<ItemSellDetailEntry> LoadItemSellDetailEntry(ItemPriceReq2 ssc_in)
        {
            // Each scan is classified by length and prefix. Plain barcodes are batch-looked-up
            // exactly, and scale labels are matched by their embedded five-character code.
            // Quantity, amount and price are decoded from the label. Every scan yields one entry,
            // valid or not, in request order.
            var BranchId = ssc_in.branchno;
            var VipId = ssc_in.vipno;
            // 需要返回的临时表结构
            var retDataList = new List<ItemSellDetailEntry>();

            // 标签前缀标志
            var str_BarCodeMark = _sysBll.GetSysSettingById("Fresh_BarCode_Mark").Value;
            // 价格或重量整数长度
            var ItemQty_Int = 2;
            // Number of integer digits in the five-digit money field of a label; the rest are
            // decimals.
            var Amt_Int = 2;
            Amt_Int = Convert.ToInt32(_sysBll.GetSysSettingById("Fresh_Money_Decimal").Value);

            // Weight integer digits default to 2 when the setting is blank.
            if (string.IsNullOrEmpty(_sysBll.GetSysSettingById("Fresh_Weight_Int").Value))
                ItemQty_Int = 2;
            else
                ItemQty_Int = Convert.ToInt32(_sysBll.GetSysSettingById("Fresh_Weight_Int").Value);

            // 是否是13位,true,真13位标签，false，18位标签
            var is13MarkLable = _sysBll.GetSysSettingById("Fresh_13ScalesCode_Flag").Value;
            // 是否走称重派送特价
            var IsPass_SendScalesPrice = _sysBll.GetSysSettingById("Fresh_SendScales_SpecialPrice").Value;
            // 是否是计件商品重量所在的位置
            var iSetShipNumIndex = _sysBll.GetSysSettingById("Fresh_GetWeightIndex").Value;
            // Chooses which of the two five-digit fields in an 18-character label holds the
            // quantity and which holds the amount or price (cases "0" to "3" below).
            var ScaleCode_7_Flag = _sysBll.GetSysSettingById("Fresh_18ScalesCode_Flag").Value;
            // When "1", the price on an 18-character label overrides the item's own price and
            // becomes its retail price.
            var ScaleCode_18_CodePrice_Flag = _sysBll.GetSysSettingById("ScaleCode_18_CodePrice_Flag").Value;

            // With no requested items, an empty list is returned.
            if (ssc_in.itemlist.Count > 0)
            {
                // 查询出不同类别的code集合
                var taitemlist = new List<ItemParams>();
                // A scan of length 13 or 18 whose first two characters equal the configured mark
                // is a scale label, and its item code is the five characters after the mark. Any
                // other scan is a plain barcode. Example: mark "20" and scan "2012345…" give the
                // code "12345".
                foreach (var x in ssc_in.itemlist)
                {
                    var barcodestr = x.itemsubno;
                    var DecodeType = "0";
                    var itemBarcode = x.itemsubno;

                    // 13位条码
                    if (barcodestr.Length == 13 && barcodestr.Substring(0, 2) == str_BarCodeMark)
                    {
                        DecodeType = "1";
                        itemBarcode = x.itemsubno.Substring(2, 5);

                    }
                    else if (barcodestr.Length == 18 && barcodestr.Substring(0, 2) == str_BarCodeMark)
                    {
                        DecodeType = "2";
                        itemBarcode = x.itemsubno.Substring(2, 5);
                    }
                    taitemlist.Add(new ItemParams { itemsubno = x.itemsubno, count = x.count, DecodeType = DecodeType, Barcode = itemBarcode });
                }

                var NormalBarcodeStr = new System.Text.StringBuilder();
                var NormalItemList = new List<Item>();
                // Plain barcodes are collected into one list of single-quoted values, with inner
                // quotes doubled and the trailing comma removed, so a single lookup serves all of
                // them.
                taitemlist.Where(a => a.DecodeType == "0").ToList().ForEach(x =>
                {
                    NormalBarcodeStr.Append("'" + x.Barcode.Replace("'", "''") + "',");
                });
                if (!string.IsNullOrEmpty(NormalBarcodeStr.ToString()))
                {
                    var barcodestr = NormalBarcodeStr.ToString().Substring(0, NormalBarcodeStr.Length - 1);
                    NormalItemList = _itemBll.GetExactItemByBarCodeStr(barcodestr);
                }

                var FreshBarcodeStr = new System.Text.StringBuilder();
                var FreshItemList = new List<Item>();
                // Scale-label codes get the same quoted-list treatment but are resolved with
                // SelectItem for the branch.
                taitemlist.Where(a => a.DecodeType != "0").ToList().ForEach(x =>
                {
                    FreshBarcodeStr.Append("'" + x.Barcode.Replace("'", "''") + "',");
                });
                if (!string.IsNullOrEmpty(FreshBarcodeStr.ToString()))
                {
                    var barcodestr = FreshBarcodeStr.ToString().Substring(0, FreshBarcodeStr.Length - 1);
                    FreshItemList = _itemBll.SelectItem(BranchId, "", "", true, "", barcodestr, false, false);
                }

                foreach (var item in taitemlist)
                {
                    // Only the scanned code and requested count are set up front; the rest is
                    // filled by LoadItem after validation.
                    var ItemSDE = new ItemSellDetailEntry();
                    ItemSDE.itemsubno = item.itemsubno;
                    ItemSDE.count = item.count;
                    #region 查询条码
                    Item itemObj = null;
                    // Set when a piece item decodes to quantity zero, so the fresh flags are not
                    // applied and the entry fails validation with that message.
                    var isPieceQtyError = false;
                    if (item.DecodeType == "0")
                    {
                        // No match means not found, and several matches become an error item. One
                        // match is reloaded by Id for the branch, so branch prices and status
                        // apply.
                        var normalList = NormalItemList.Where(i => i.BarCode == item.Barcode).ToList();
                        if (normalList == null || normalList.Count() == 0)
                        {
                            itemObj = null;
                        }
                        else if (normalList.Count() > 1)
                        {
                            itemObj = new Item()
                            {
                                IsError = true,
                                ErrorMessage = "扫描到的条码识别到多个商品。"
                            };
                        }
                        else
                        {
                            // If the branch query returns nothing, the barcode is treated as
                            // unknown and VaildItem reports the item as not found.
                            var sq = _itemBll.SelectItem(BranchId, normalList[0].Id, "", true, "", "", false, false).ToList();
                            // 商品也查询不到则证明是子条码索引
                            if (sq == null || sq.Count() == 0)
                            {
                                itemObj = null;
                            }
                            else
                            {
                                itemObj = sq.First();
                                // The sub-barcode flag and barcode come from the barcode match,
                                // not from the reload by Id, so a unit barcode survives the
                                // reload.
                                itemObj.IsItemBarcodeUnit = normalList[0].IsItemBarcodeUnit;
                                if (itemObj.IsItemBarcodeUnit)
                                {
                                    itemObj.BarCode = normalList[0].BarCode;
                                }
                                // A plain scan starts at its retail price; tier prices come later
                                // in UpdateItemPrice.
                                itemObj.ItemSellprice = itemObj.RetailPrice;
                                itemObj.IsError = false;
                            }
                        }
                    }
                    else if (item.DecodeType == "1")
                    {
                        var freshList = FreshItemList.Where(i => i.BarCode == item.Barcode).ToList();
                        if (freshList == null || freshList.Count() == 0)
                        {
                            itemObj = null;
                        }
                        else
                        {
                            itemObj = freshList.First();

                            // Items whose ValuationFlag is "0" cannot be sold through a scale
                            // label and become error items.
                            if (itemObj.ValuationFlag == "0")
                            {
                                itemObj.IsError = true;
                                itemObj.ErrorMessage = "普通商品不能通过生鲜码销售。";
                            }
                            else
                            {
                                itemObj.ItemSellprice = itemObj.RetailPrice;

                                // 查看是否有特价
                                if (!_proBll.IsExistItemPSDate(BranchId, itemObj.Id))
                                {
                                    if (IsPass_SendScalesPrice == "1")
                                    {
                                        var specialPrice = _proBll.GetItemPS(BranchId, itemObj.Id, itemObj.RetailPrice);
                                        if (specialPrice > 0 && specialPrice < itemObj.ItemSellprice)
                                        {
                                            itemObj.ItemSellprice = specialPrice;
                                        }
                                    }
                                }

                                // Characters 8 to 12 of the label hold the amount or quantity
                                // field.
                                var new_Code = item.itemsubno.Substring(7, 5);

                                if (is13MarkLable == "0")
                                {
                                    // Amount label: the field gets a decimal point before its last
                                    // (5 − Amt_Int) digits, and quantity is amount ÷ price.
                                    // Example: Amt_Int 3 and "01250" give 12.50; at price 5 that
                                    // is 2.5 units.
                                    itemObj.ItemAmt = Convert.ToDouble(new_Code.Insert(5 - Amt_Int, "."));
                                    itemObj.ItemQty = itemObj.ItemAmt / itemObj.ItemSellprice;
                                }
                                else if (is13MarkLable == "1")
                                {
                                    // Piece items read an integer count from the first
                                    // Fresh_GetWeightIndex characters after position 7, and zero
                                    // is an error. Weighed items divide the five digits by 10^(5 −
                                    // ItemQty_Int), e.g. "01250" with 2 integer digits gives 1.25.
                                    if (itemObj.ValuationFlag == "2")  // 计件
                                    {
                                        var iSetShipNumIndex_Number = BaseUtil.VarToInt(iSetShipNumIndex);
                                        new_Code = item.itemsubno.Substring(7, iSetShipNumIndex_Number);
                                        itemObj.ItemQty = BaseUtil.VarToInt(new_Code);
                                        if (itemObj.ItemQty == 0)
                                        {
                                            itemObj.IsError = true;
                                            itemObj.ErrorMessage = "计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确。";
                                            isPieceQtyError = true;
                                        }
                                    }
                                    else
                                    {
                                        itemObj.ItemQty = Math.Round(Convert.ToDouble(new_Code) / Math.Pow(10, 5 - ItemQty_Int), 3);
                                    }
                                    if (!isPieceQtyError)
                                    {
                                        // The amount is quantity × price rounded to Amt_Int
                                        // decimal places, and only when the piece count was valid.
                                        itemObj.ItemAmt = Math.Round(itemObj.ItemQty * itemObj.ItemSellprice, Amt_Int);
                                    }
                                }
                                // A piece-count error keeps IsError set, so VaildItem turns this
                                // scan into an error entry.
                                if (!isPieceQtyError)
                                {
                                    itemObj.IsFresh = true;
                                    itemObj.IsError = false;
                                }
                            }
                        }
                    }
                    // 扫称18位，已承认此条码为生鲜条码
                    else if (item.DecodeType == "2")
                    {
                        var freshList = FreshItemList.Where(i => i.BarCode == item.Barcode).ToList();
                        if (freshList == null || freshList.Count() == 0)
                        {
                            itemObj = null;
                        }
                        else
                        {
                            itemObj = freshList.First();
                            // An 18-character label has two five-digit fields: characters 8 to 12
                            // and characters 13 to 17.
                            var codeone = item.itemsubno.Substring(7, 5);
                            var codetwo = item.itemsubno.Substring(12, 5);

                            if (itemObj.ValuationFlag == "0")
                            {
                                itemObj.IsError = true;
                                itemObj.ErrorMessage = "普通商品不能通过生鲜码销售。";
                            }
                            else
                            {
                                itemObj.ItemSellprice = itemObj.RetailPrice;

                                // 查看是否有特价
                                if (!_proBll.IsExistItemPSDate(BranchId, itemObj.Id))
                                {
                                    // Same special-price rule as the 13-character branch; the
                                    // setting is read again here instead of through the local
                                    // copy.
                                    if (_sysBll.GetSysSettingById("Fresh_SendScales_SpecialPrice").Value == "1")
                                    {
                                        var specialPrice = _proBll.GetItemPS(BranchId, itemObj.Id, itemObj.RetailPrice);
                                        if (specialPrice > 0 && specialPrice < itemObj.ItemSellprice)
                                        {
                                            itemObj.ItemSellprice = specialPrice;
                                        }
                                    }
                                }

                                // Field roles per setting: "0" quantity then amount, "1" quantity
                                // then price, "2" amount then quantity, "3" price then quantity.
                                // Example for "0": ItemQty_Int 2, Amt_Int 3, fields "01500" and
                                // "01800" give quantity 1.5 and amount 18.00; with the code-price
                                // flag set, the price becomes 18 ÷ 1.5 = 12.
                                switch (ScaleCode_7_Flag)
                                {
                                    case "0":
                                        if (itemObj.ValuationFlag == "2")
                                        {
                                            var index_Number0 = BaseUtil.VarToInt(_sysBll.GetSysSettingById("Fresh_GetWeightIndex").Value);
                                            itemObj.ItemQty = BaseUtil.VarToInt(codeone.Substring(0, index_Number0));
                                            if (itemObj.ItemQty == 0)
                                            {
                                                itemObj.IsError = true;
                                                itemObj.ErrorMessage = "计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确。";
                                                isPieceQtyError = true;
                                                // This break leaves the switch, so no amount is
                                                // computed for a zero piece count.
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            itemObj.ItemQty = Math.Round((Convert.ToDouble(codeone) / Math.Pow(10, 5 - ItemQty_Int)), 3);
                                        }
                                        itemObj.ItemAmt = Math.Round((Convert.ToDouble(codetwo.Insert(5 - Amt_Int, "."))), 2);
                                        if (ScaleCode_18_CodePrice_Flag == "1")
                                        {
                                            // With the code-price flag, the unit price is derived
                                            // from the label amount instead of the item record.
                                            itemObj.ItemSellprice = itemObj.ItemAmt / itemObj.ItemQty;
                                        }
                                        break;
                                    case "1":
                                        if (itemObj.ValuationFlag == "2")
                                        {
                                            var index_Number1 = BaseUtil.VarToInt(_sysBll.GetSysSettingById("Fresh_GetWeightIndex").Value);
                                            itemObj.ItemQty = BaseUtil.VarToInt(codeone.Substring(0, index_Number1));
                                            if (itemObj.ItemQty == 0)
                                            {
                                                itemObj.IsError = true;
                                                itemObj.ErrorMessage = "计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确。";
                                                isPieceQtyError = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            itemObj.ItemQty = Math.Round((Convert.ToDouble(codeone) / Math.Pow(10, 5 - ItemQty_Int)), 3);
                                        }
                                        if (ScaleCode_18_CodePrice_Flag == "1")
                                        {
                                            // The price field is read in hundredths, e.g. "01299"
                                            // becomes 12.99.
                                            itemObj.ItemSellprice = Math.Round((Convert.ToDouble(codetwo) / 100), 2);
                                        }
                                        itemObj.ItemAmt = Math.Round((itemObj.ItemQty * itemObj.ItemSellprice));
                                        break;
                                    case "2":
                                        if (itemObj.ValuationFlag == "2")
                                        {
                                            var index_Number2 = BaseUtil.VarToInt(_sysBll.GetSysSettingById("Fresh_GetWeightIndex").Value);
                                            itemObj.ItemQty = BaseUtil.VarToInt(codetwo.Substring(0, index_Number2));
                                            if (itemObj.ItemQty == 0)
                                            {
                                                itemObj.IsError = true;
                                                itemObj.ErrorMessage = "计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确。";
                                                isPieceQtyError = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            itemObj.ItemQty = Math.Round((Convert.ToDouble(codetwo) / Math.Pow(10, 5 - ItemQty_Int)), 3);
                                        }
                                        itemObj.ItemAmt = Math.Round((Convert.ToDouble(codeone.Insert(5 - Amt_Int, "."))), 2);
                                        if (ScaleCode_18_CodePrice_Flag == "1")
                                        {
                                            itemObj.ItemSellprice = itemObj.ItemAmt / itemObj.ItemQty;
                                        }
                                        break;
                                    case "3":
                                        if (itemObj.ValuationFlag == "2")
                                        {
                                            var index_Number3 = BaseUtil.VarToInt(_sysBll.GetSysSettingById("Fresh_GetWeightIndex").Value);
                                            itemObj.ItemQty = BaseUtil.VarToInt(codetwo.Substring(0, index_Number3));
                                            if (itemObj.ItemQty == 0)
                                            {
                                                itemObj.IsError = true;
                                                itemObj.ErrorMessage = "计件商品数量为0,请查看后台生鲜设置计件商品数量位数设置是否正确。";
                                                isPieceQtyError = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            itemObj.ItemQty = Math.Round((Convert.ToDouble(codetwo) / Math.Pow(10, 5 - ItemQty_Int)), 3);
                                        }
                                        if (ScaleCode_18_CodePrice_Flag == "1")
                                        {
                                            itemObj.ItemSellprice = Math.Round((Convert.ToDouble(codeone) / 100), 2);
                                        }
                                        itemObj.ItemAmt = Math.Round((itemObj.ItemQty * itemObj.ItemSellprice));
                                        break;
                                }
                                // Fresh flags are set only when decoding succeeded. With the
                                // code-price flag, the label price becomes the retail price, so
                                // LoadItem copies it and marks the line status "I".
                                if (!isPieceQtyError)
                                {
                                    itemObj.IsFresh = true;
                                    itemObj.IsError = false;
                                    if (ScaleCode_18_CodePrice_Flag == "1")
                                    {
                                        itemObj.Is_18_CodePrice = true;
                                        itemObj.RetailPrice = itemObj.ItemSellprice;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region 校验商品
                    // Turns a missing item, a decoding error or an unsellable item into an error
                    // entry with a message.
                    VaildItem(ItemSDE, itemObj);
                    #endregion

                    if (!ItemSDE.IsError)
                    {
                        // Plain scans take their quantity from the requested count; scale labels
                        // keep the quantity decoded from the label.
                        if (!itemObj.IsFresh)
                        {
                            itemObj.ItemQty = BaseUtil.VarToFloat(item.count);
                        }
                        // Error entries skip LoadItem, so they carry only the scanned code, count
                        // and error message.
                        LoadItem(ItemSDE, itemObj);
                    }

                    retDataList.Add(ItemSDE);
                }
            }

            return retDataList;
        }

        // 1 校验商品是否可以销售
        public void VaildItem(ItemSellDetailEntry Item, Item itemObj)
        {
            // Checks run in a fixed order and the first failure wins: not found, decoding error,
            // POS sale flag "0", item status "4", item status "2", then a sell price of zero or
            // less. IsError is reset first so an entry can be revalidated.
            Item.IsError = false;

            if (itemObj == null)
            {
                Item.IsError = true;
                Item.ErrorMessage = "未找到此商品";
            }
            else if (itemObj.IsError)
            {
                Item.IsError = true;
                Item.ErrorMessage = itemObj.ErrorMessage;
            }
            else if (itemObj.POSSalesFlag == "0")
            {
                Item.IsError = true;
                Item.ErrorMessage = "此商品不允许前台销售";
            }
            else if (itemObj.ItemStatus == "4")
            {
                Item.IsError = true;
                Item.ErrorMessage = "此商品已停售";
            }
            else if (itemObj.ItemStatus == "2")
            {
                Item.IsError = true;
                Item.ErrorMessage = "此商品已淘汰";
            }
            else if (itemObj.ItemSellprice <= 0)
            {
                Item.IsError = true;
                Item.ErrorMessage = "商品售价为0,不允许销售";
            }
        }

        // 2 将检验成功、获取正确价格的Item赋值到ItemSellDetailEntry
        public void LoadItem(ItemSellDetailEntry Item, Item itemObj)
        {
            // Each entry gets a fresh Guid, which the promotion stages use to find and remove
            // exactly this line.
            Item.ItemGuid = Guid.NewGuid().ToString();
            Item.RetailPrice = itemObj.RetailPrice;
            // Keeps the undiscounted retail price; the label-price repricing compares it against
            // the minimum price and applies the member discount to it.
            Item.NoDealRetailPrice = itemObj.RetailPrice;
            // 称重标记 0-一般商品 1-称重商品
            Item.ValuationFlag = itemObj.ValuationFlag;
            Item.IsFresh = itemObj.IsFresh;
            // 数量
            Item.ItemQty = itemObj.ItemQty;
            // 价格
            Item.ItemSellprice = itemObj.ItemSellprice;
            // 金额
            Item.ItemPriceSum = itemObj.ItemQty * itemObj.ItemSellprice;
            // 最低价
            Item.MinRetailPrice = itemObj.MinRetailPrice;
            Item.ItemId = itemObj.Id;
            Item.Barcode = itemObj.BarCode;
            Item.ItemName = itemObj.ItemName;
            Item.ItemClsId = itemObj.ItemClsId;
            Item.ItemBrandId = itemObj.ItemBrandId;
            Item.ItemSize = itemObj.ItemSize;
            Item.ItemSupId = itemObj.ItemSupId;
            // 价格状态
            Item.ItemPriceStatus = "A";
            // 是否是子条码
            Item.IsItemBarcodeUnit = itemObj.IsItemBarcodeUnit;
            // 单位、系数、售价
            Item.UnitName = itemObj.UnitName;
            // A zero unit factor on the item leaves the entry's existing factor in place.
            if (itemObj.UnitFactor != 0)
            {
                Item.UnitFactor = itemObj.UnitFactor;
            }
            // 商品是否打18标签
            if (itemObj.Is_18_CodePrice)
            {
                // Label-priced lines get status "I", so tier pricing (which selects A/B lines)
                // skips them and the label-price repricing picks them up instead.
                Item.ItemPriceStatus = "I";
            }
            // 是否参与会员折扣
            Item.POSVipDiscountFlag = itemObj.POSVipDiscountFlag;
            // 可参与得促销ID
            Item.PromotionHidden = itemObj.promotionsheet;
            // 可参与得促销ID
            Item.AllPromotionSheet = itemObj.AllPromotionSheet;
            // The source item is kept on the entry for later use by callers.
            Item.itemObj = itemObj;
        }

        /// <summary>
        /// 检查特价、捆绑价、多倍特价
        /// </summary>
        public void UpdateItemPrice(List<ItemSellDetailEntry> itemSdeList, int i, string branchId, Vip vipMain, bool openYs)
        {
            // Reads the group key from the entry at i, then reprices all same-sign A/B lines of
            // that item and barcode with the promotion price tiers. The first tier covers up to
            // its quantity at its price, and the last tier's price covers the rest. A line that
            // crosses the boundary is split.
            var itemId = itemSdeList[i].ItemId;
            var barcode = itemSdeList[i].Barcode;
            var num = itemSdeList[i].ItemQty;
            var IsItemBarcodeUnit = itemSdeList[i].IsItemBarcodeUnit;

            // 获取商品
            var itemObj = _itemBll.SelectItem(branchId, itemId, "", true, "", "", false, false).First();
            // 获取促销后的数量,主要用于处理子条码的数量不同，在获取促销价格前就是解购数量
            itemObj.ItemQty = GetItemCXcount(itemId, barcode, num, itemSdeList);

            // 子条码的处理，解购子条码，获取相应数据
            ItemBarcodeUnit itemBarUnit = null;
            // For a sub-barcode, the unit's barcode, factor, unit name, retail price and name
            // replace the base item's, so the tier query prices the unit rather than the base
            // item.
            if (IsItemBarcodeUnit)
            {
                itemBarUnit = _itemBll.SelectItemBarcodeUnit(barcode, branchId);
                if (itemBarUnit != null)
                {
                    itemObj.BarCode = itemBarUnit.BarCode;
                    itemObj.IsItemBarcodeUnit = true;
                    itemObj.UnitFactor = itemBarUnit.UnitFactor;
                    itemObj.UnitName = itemBarUnit.UnitName;
                    itemObj.RetailPrice = itemBarUnit.RetailPrice;
                    itemObj.ItemSellprice = itemBarUnit.RetailPrice;
                    itemObj.ItemName = itemBarUnit.BarCodeName;
                    // 解决获取促销价格名称显示问题
                    if (string.IsNullOrEmpty(itemBarUnit.BarCodeName))
                    {
                        itemObj.ItemName = itemObj.ItemName + "(" + itemObj.UnitName + ")";
                    }
                    else
                    {
                        itemObj.ItemName = itemBarUnit.BarCodeName;
                    }
                }
            }

            // 4 获取传过来条码的SubNo集合
            var SubItemList = itemSdeList.Where(a => a.ItemId == itemObj.Id && a.Barcode == itemObj.BarCode && (num > 0 ? a.ItemQty > 0 : a.ItemQty < 0) && (a.ItemPriceStatus == "A" || a.ItemPriceStatus == "B")).ToList();
            var PriceItemList = _proBll.GetItemPricebyPromotion(branchId, vipMain, itemObj, openYs);
            // The budget of units that the first tier's price may cover.
            double cxItemCount = PriceItemList.First().ItemQuantity;
            // 5 按照时间来,获取那个单品优惠相对于传过来条码的SubNo集合
            for (int m = 0; m < SubItemList.Count; m++)
            {
                #region  修改价格
                if (IsItemBarcodeUnit)
                {
                    SubItemList[m].UnitFactor = itemObj.UnitFactor;
                    SubItemList[m].UnitName = itemObj.UnitName;
                    SubItemList[m].RetailPrice = itemObj.RetailPrice;
                    SubItemList[m].ItemName = itemObj.ItemName;
                }
                // A line that fits entirely within the remaining budget takes the first tier
                // price. Its status is "B" when the tier has a promotion sheet id, otherwise "A",
                // and the budget shrinks by the line's quantity.
                if (Math.Abs(SubItemList[m].ItemQty) <= cxItemCount)
                {
                    SubItemList[m].ItemSellprice = PriceItemList.First().ItemPrice;
                    SubItemList[m].ItemPriceSum = SubItemList[m].ItemQty * SubItemList[m].ItemSellprice;
                    SubItemList[m].ItemPriceStatus = PriceItemList.First().PromotionSheetId.Length > 0 ? "B" : "A";
                    SubItemList[m].PromotionFlag = PriceItemList.First().PromotionSheetId.Length > 0 ? "1" : "0";
                    SubItemList[m].PromotionHidden = PriceItemList.First().PromotionSheetId;
                    SubItemList[m].AllPromotionSheet = PriceItemList.First().AllPromotionSheetId;
                    cxItemCount = cxItemCount - Math.Abs(SubItemList[m].ItemQty);
                }
                else
                {
                    // A line that crosses the budget is cut to the remaining budget at the first
                    // tier price, keeping the group's sign. The remainder becomes a new line at
                    // the last tier price. Example: budget 2 and a line of 5 give 2 at the
                    // promotion price plus 3 at the regular price.
                    if (BaseUtil.VarToFloat(cxItemCount.ToString("f3")) > 0)
                    {
                        var subitemqty = Math.Abs(SubItemList[m].ItemQty);
                        SubItemList[m].ItemSellprice = PriceItemList.First().ItemPrice;
                        // 修复促销下sql中当传入数量为小数时变为整数的BUG
                        SubItemList[m].ItemQty = BaseUtil.VarToFloat((cxItemCount * itemObj.ItemQty / Math.Abs(itemObj.ItemQty)).ToString("f3"));
                        SubItemList[m].ItemPriceSum = SubItemList[m].ItemQty * SubItemList[m].ItemSellprice;
                        SubItemList[m].ItemPriceStatus = PriceItemList.First().PromotionSheetId.Length > 0 ? "B" : "A";
                        SubItemList[m].PromotionFlag = PriceItemList.First().PromotionSheetId.Length > 0 ? "1" : "0";
                        SubItemList[m].PromotionHidden = PriceItemList.First().PromotionSheetId;
                        SubItemList[m].AllPromotionSheet = PriceItemList.First().AllPromotionSheetId;
                        // A remainder is created only if it is non-zero at four decimals.
                        if (BaseUtil.VarToFloat(((subitemqty - cxItemCount) * itemObj.ItemQty / Math.Abs(itemObj.ItemQty)).ToString("f4")) != 0)
                        {
                            var itemobjbyitem = _itemBll.SelectItem(branchId, itemObj.Id, "", true, "", "", false, false).First();
                            // 修复促销下sql中当传入数量为小数时变为整数的BUG
                            itemobjbyitem.ItemQty = BaseUtil.VarToFloat(((subitemqty - cxItemCount) * itemObj.ItemQty / Math.Abs(itemObj.ItemQty)).ToString("f3"));
                            itemobjbyitem.ItemSellprice = PriceItemList.Last().ItemPrice;
                            itemobjbyitem.UnitName = itemObj.UnitName;
                            itemobjbyitem.BarCode = itemObj.BarCode;
                            itemobjbyitem.RetailPrice = itemObj.RetailPrice;
                            itemobjbyitem.UnitFactor = itemObj.UnitFactor;
                            itemobjbyitem.ItemName = itemObj.ItemName;
                            itemobjbyitem.IsItemBarcodeUnit = itemObj.IsItemBarcodeUnit;
                            var ItemEntry = new ItemSellDetailEntry();
                            LoadItem(ItemEntry, itemobjbyitem);
                            ItemEntry.itemsubno = BaseUtil.VarToStr(SubItemList[m].itemsubno);
                            ItemEntry.PromotionFlag = PriceItemList.Last().PromotionSheetId.Length > 0 ? "1" : "0";
                            ItemEntry.PromotionHidden = PriceItemList.Last().PromotionSheetId;
                            ItemEntry.AllPromotionSheet = PriceItemList.Last().AllPromotionSheetId;
                            ItemEntry.ItemPriceStatus = PriceItemList.Last().PromotionSheetId.Length > 0 ? "B" : "A";
                            // If the group already has a line with the same price, status, sheet
                            // and retail price, the remainder is merged into it instead of being
                            // appended to the list.
                            var itemsdemain = SubItemList.Find(o => o.ItemId == ItemEntry.ItemId && o.Barcode == ItemEntry.Barcode && o.PromotionHidden == ItemEntry.PromotionHidden && o.ItemPriceStatus == ItemEntry.ItemPriceStatus && o.ItemSellprice == ItemEntry.ItemSellprice && o.RetailPrice == ItemEntry.RetailPrice);
                            if (itemsdemain != null)
                            {
                                itemsdemain.ItemQty = itemsdemain.ItemQty + ItemEntry.ItemQty;
                                itemsdemain.ItemPriceSum = itemsdemain.ItemSellprice * itemsdemain.ItemQty;
                            }
                            else
                            {
                                itemSdeList.Add(ItemEntry);
                            }
                        }
                        // The budget is spent, so every later line in the group falls to the last
                        // tier price.
                        cxItemCount = 0;
                    }
                    else
                    {
                        // Budget exhausted: the whole line takes the last tier price and sheet id.
                        SubItemList[m].ItemSellprice = PriceItemList.Last().ItemPrice;
                        SubItemList[m].ItemPriceSum = SubItemList[m].ItemSellprice * SubItemList[m].ItemQty;
                        // 会员特价中，选择了会员打折，则最后一条促销的Id需要返回给前台，其余不需要
                        SubItemList[m].PromotionHidden = PriceItemList.Last().PromotionSheetId;
                        SubItemList[m].AllPromotionSheet = PriceItemList.Last().AllPromotionSheetId;
                        SubItemList[m].PromotionFlag = PriceItemList.Last().PromotionSheetId.Length > 0 ? "1" : "0";
                        SubItemList[m].ItemPriceStatus = PriceItemList.Last().PromotionSheetId.Length > 0 ? "B" : "A";
                    }
                }
                #endregion
                // Every group line gets the first tier's promotion points, whichever tier priced
                // it.
                SubItemList[m].PromotionIntegral = PriceItemList.First().PromotionIntegral;
            }

            #region 多倍特价处理
            // Only the first returned multiple-special row is used, after rows the member has used
            // up are filtered out (when a member is given).
            DataTable multipleSpecialDt = _proBll.multipleSpecial(branchId, vipMain, itemObj);
            if (multipleSpecialDt != null && multipleSpecialDt.Rows.Count != 0 && vipMain != null)
            {
                FilterPromotionCanNotJoin(multipleSpecialDt, vipMain.Id, branchId);
            }
            if (multipleSpecialDt != null && multipleSpecialDt.Rows.Count > 0)
            {
                var id = multipleSpecialDt.Rows[0]["Id"].ToString();
                var ShresholdAmt = BaseUtil.VarToInt(BaseUtil.VarToFloat(multipleSpecialDt.Rows[0]["ShresholdAmt"]));
                var PromotionPrice = BaseUtil.VarToFloat(multipleSpecialDt.Rows[0]["PromotionPrice"].ToString());
                var sheetId = multipleSpecialDt.Rows[0]["Id"].ToString();
                var limitqty = BaseUtil.VarToFloat(multipleSpecialDt.Rows[0]["limitQty"].ToString());
                // 获取销售价>PromotionPrice的数据
                var itemlist = itemSdeList.Where(a => a.ItemId == itemObj.Id && a.Barcode == itemObj.BarCode && a.ItemQty > 0 && a.ItemSellprice > PromotionPrice && (a.ItemPriceStatus == "A" || a.ItemPriceStatus == "B")).OrderByDescending(a => a.ItemSellprice).ToList();
                var qty = itemlist.Sum(a => a.ItemQty);
                // The count is floor(min(limit, total quantity) ÷ threshold). Example: limit 10,
                // lines of 3 and 2, threshold 2 give floor(5 ÷ 2) = 2.
                var muimes = Math.Floor(Math.Min(limitqty, qty) / ShresholdAmt);
                var m_Multiple = muimes;
                if (muimes > 0)
                {
                    // Removes that many units from the candidates: a larger line is reduced, an
                    // equal line is removed and ends the loop, and a smaller line is removed while
                    // the remainder carries on. Example: count 2 and a first line of 3 leave that
                    // line at 1.
                    foreach (var item in itemlist)
                    {
                        if (item.ItemQty > muimes)
                        {
                            item.ItemQty = item.ItemQty - muimes;
                            item.ItemPriceSum = item.ItemQty * item.ItemSellprice;
                            muimes = 0;
                            break;
                        }
                        if (item.ItemQty == muimes)
                        {
                            itemSdeList.Remove(item);
                            break;
                        }
                        else
                        {
                            muimes = muimes - item.ItemQty;
                            itemSdeList.Remove(item);
                        }
                    }
                    // This loops over the local snapshot, so lines already removed from the basket
                    // are also marked, but only the lines still in the basket matter.
                    foreach (var item in itemlist)
                    {
                        item.PromotionFlag = "1";
                        item.ItemPriceStatus = "B";
                    }
                    // A single new line is added with quantity equal to the count at the special
                    // price. It reuses the scanned code of the dearest candidate and appends the
                    // sheet id after LoadItem's sheets.
                    itemObj.ItemQty = m_Multiple;
                    itemObj.ItemSellprice = PromotionPrice;
                    var ItemEntry = new ItemSellDetailEntry();
                    LoadItem(ItemEntry, itemObj);
                    ItemEntry.itemsubno = itemlist.Count > 0 ? itemlist[0].itemsubno : itemObj.BarCode;
                    ItemEntry.ItemQty = m_Multiple;
                    ItemEntry.ItemSellprice = PromotionPrice;
                    ItemEntry.ItemPriceSum = ItemEntry.ItemQty * ItemEntry.ItemSellprice;
                    ItemEntry.PromotionFlag = "1";
                    ItemEntry.ItemPriceStatus = "B";
                    ItemEntry.PromotionHidden = id;
                    ItemEntry.AllPromotionSheet = ItemEntry.AllPromotionSheet + "," + id;
                    itemSdeList.Add(ItemEntry);
                }
            }
            #endregion

            #region 判断此商品是否需要打FF标示
            // Label-priced lines (status "I") of the scanned item are repriced from their
            // undiscounted retail price.
            var dtg = itemSdeList.Where(a => a.ItemPriceStatus == "I" && a.ItemId == itemId && a.Barcode == barcode).ToList();
            if (dtg.Count() > 0)
            {
                // 判断商品有没有打子码，如果有会送相应的子码数量转换为整箱，整箱的价格基价显示为0或1这就需要用整箱的价格*子码数量/整箱数量,以小数点的形式，体现在价格上
                double _VipDiscount = 1;
                // 会员打折
                if (vipMain != null && vipMain.VipClsMode.PreferentialFlag == "1" && vipMain.VipClsMode.PreferentialType != "0" && vipMain.VipClsMode.Discount > 0)
                {
                    _VipDiscount = vipMain.VipClsMode.Discount;
                }
                // This is the same object as itemObj, so the quantity and price set in the
                // multiple-special block are what the tier query sees.
                var itemObj_Amount = itemObj;

                var amountPriceItemList = _proBll.GetItemPricebyPromotion(branchId, vipMain, itemObj_Amount, openYs);
                foreach (var item in dtg)
                {
                    // 先需要判断此商品的标价金额，与此商品的最低价之间的关系
                    if (item.NoDealRetailPrice <= itemObj_Amount.MinRetailPrice)
                    {
                        continue;
                    }
                    else if (item.NoDealRetailPrice * _VipDiscount < itemObj_Amount.MinRetailPrice)
                    {
                        item.ItemSellprice = itemObj_Amount.MinRetailPrice;
                        item.ItemPriceSum = item.ItemSellprice * item.ItemQty;
                        continue;
                    }
                    // item.NoDealRetailPrice为商品的真实价格，没有处理任何优惠，在LoadItem方法中记录。
                    if (item.POSVipDiscountFlag)
                    {
                        item.ItemSellprice = item.NoDealRetailPrice * _VipDiscount;
                    }
                    // 进行得促销的处理
                    if (amountPriceItemList.Count > 0)
                    {
                        var newItemPrice = amountPriceItemList.First();
                        var curPrice = newItemPrice.ItemPrice;
                        var bo_curPrice = (newItemPrice.IsVipPrice || !string.IsNullOrEmpty(newItemPrice.PromotionSheetId));
                        // 会员打折后的价格与促销价进行比较，促销价，必须为第一个，
                        if ((bo_curPrice) && curPrice > 0 && curPrice < item.ItemSellprice)
                        {
                            item.ItemSellprice = curPrice;
                        }
                    }
                    item.ItemPriceSum = item.ItemSellprice * item.ItemQty;
                    // Lines without a sheet id take the last tier's sheet, which decides whether
                    // they are reported as promoted.
                    if (string.IsNullOrEmpty(item.PromotionHidden))
                    {
                        if (amountPriceItemList.Count() > 0)
                        {
                            item.PromotionHidden = amountPriceItemList.Last().PromotionSheetId;
                            item.AllPromotionSheet = amountPriceItemList.Last().AllPromotionSheetId;
                            item.PromotionFlag = amountPriceItemList.Last().PromotionSheetId.Length > 0 ? "1" : "0";
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 进行优惠处理，全部商品类型
        /// </summary>
        protected void CheckOutPromotion(string branchId, Vip vip, List<ItemSellDetailEntry> itemSdeList)
        {
            // 组合促销
            CombinationPromotion(branchId, vip, itemSdeList);

            // 分量促销
            ClsFullCounDiscount(branchId, vip, itemSdeList);

            // 满折促销
            FullDiscount(branchId, vip, itemSdeList);

            // 指定商品促销
            DestineItemFavorable(branchId, vip, itemSdeList);

            // 全场促销
            AllFavorable(branchId, vip, itemSdeList);
        }

        /// <summary>
        /// 组合促销
        /// </summary>
        public void CombinationPromotion(string BranchId, Vip vip, List<ItemSellDetailEntry> itemSdeList)
        {
            // The combination table lists, per sheet, each required item and barcode with its
            // threshold quantity and promotion price. Allocations of how many times each sheet
            // applies are enumerated, serialNumber picks the one with the largest saving, and
            // CombinationTobase writes it into the basket.
            string VipClsId = vip.VipClsId;
            var dt = _proBll.CombinationFavorable(BranchId, vip);

            if (dt != null && dt.Rows.Count != 0 && vip != null)
            {
                FilterPromotionCanNotJoin(dt, vip.Id, BranchId);
            }

            // With no sheets left after member filtering, the basket is unchanged.
            if (dt == null || dt.Rows.Count == 0) return;

            // Each sheet's count starts at double.MaxValue so that taking the minimum over its
            // rows works.
            var sheetObj = dt.AsEnumerable().GroupBy(t => t["Id"].ToString()).Select(m => new CombinationModel { SheetId = m.Key, num = double.MaxValue }).ToList();
            // Per item and barcode totals over every line: qty is the fixed total and yuqty the
            // working remainder that the enumeration consumes and resets.
            var itemObj = itemSdeList.GroupBy(t => new { t.ItemId, t.Barcode }).Select(m => new ItemModel { id = m.Key.ItemId, barcode = m.Key.Barcode, qty = BaseUtil.VarToFloat(m.Sum(a => a.ItemQty), 3), yuqty = BaseUtil.VarToFloat(m.Sum(a => a.ItemQty), 3) }).ToList();
            for (int k = 0; k < sheetObj.Count(); k++)
            {
                var rows = dt.Select(" Id='" + sheetObj[k].SheetId + "' ");
                foreach (DataRow element in rows)
                {
                    string PromotionAmtFlag = element["PromotionAmtFlag"].ToString();
                    // PromotionAmtFlag "1" counts all lines; "0" counts only plain-price ("A")
                    // lines when checking feasibility.
                    var itemObj_Source = itemSdeList.Where(t => (PromotionAmtFlag == "1" || (PromotionAmtFlag == "0" && t.ItemPriceStatus == "A"))).GroupBy(t => new { t.ItemId, t.Barcode }).Select(m => new ItemModel { id = m.Key.ItemId, barcode = m.Key.Barcode, qty = BaseUtil.VarToFloat(m.Sum(a => a.ItemQty), 3), yuqty = BaseUtil.VarToFloat(m.Sum(a => a.ItemQty), 3) }).ToList();
                    var itemId = element["ItemId"].ToString();
                    var barcode = element["Barcode"].ToString();
                    var ThresholdQty = BaseUtil.VarToFloat(element["ThresholdQty"].ToString());
                    // 条码对应的促销ID
                    var sheetId = element["Id"].ToString();
                    // A sheet's standalone count is the minimum of floor(quantity ÷ threshold)
                    // over its rows, or 0 if any row's item is short, e.g. 5 of X with threshold 2
                    // gives 2.
                    var itemObj_S = itemObj_Source.Where(a => a.id == itemId && a.barcode == barcode && a.qty >= ThresholdQty);
                    if (itemObj_S == null || itemObj_S.Count() == 0)
                    {
                        sheetObj[k].num = 0;
                    }
                    else
                    {
                        var value = Math.Floor((itemObj_S.First().qty / ThresholdQty));
                        if (sheetObj[k].num > value)
                        {
                            sheetObj[k].num = value;
                        }
                    }
                }
                if (sheetObj[k].num == 0)
                {
                    // Infeasible sheets are dropped, and k steps back so the sheet that moves into
                    // this index is checked.
                    sheetObj.RemoveAt(k);
                    k--;
                }
            }
            if (sheetObj.Count() == 0)
            {
                return;
            }
            // 获取比较大的下标
            var index = -1;
            // 结果中包含每种商品组合的数量
            var list = new List<List<double>>();
            // Builds count vectors in decreasing order. Sheets before index copy the last vector,
            // the sheet at index drops by one, and later sheets take as much of the remaining
            // stock as they can. Example: two sheets each needing one of X, with X at 2, give
            // [2,0], [1,1], [1,0], [0,2], [0,1], [0,0].
            bool huang = true;
            while (huang)
            {
                var itemCount = new List<double>();
                for (int k = 0; k < sheetObj.Count(); k++)
                {
                    var element = sheetObj[k];
                    var rows = dt.Select(" Id='" + element.SheetId + "' ");
                    if (k < index)
                    {
                        element.num = list.Last()[k];
                    }
                    else if (k == index)
                    {
                        // Decrementing the last non-zero position of the previous vector drives
                        // the enumeration toward the all-zero vector.
                        element.num = list.Last()[k] - 1;
                    }
                    else
                    {
                        // 求最小
                        element.num = double.MaxValue;
                        foreach (DataRow item in rows)
                        {
                            var itemId = item["ItemId"].ToString();
                            var barcode = item["Barcode"].ToString();
                            var ThresholdQty = BaseUtil.VarToFloat(item["ThresholdQty"].ToString());
                            var PromotionPrice = BaseUtil.VarToFloat(item["PromotionPrice"].ToString());
                            var itemObj_N = itemObj.Where(a => a.id == itemId && a.barcode == barcode && a.yuqty >= ThresholdQty).ToList();
                            if (itemObj_N == null || itemObj_N.Count() == 0)
                            {
                                element.num = 0;
                            }
                            else
                            {
                                var tempNum = Math.Floor((itemObj_N.First().yuqty / ThresholdQty));
                                if (element.num > tempNum)
                                {
                                    element.num = tempNum;
                                }
                                // 处理符合促销的商品对应的优惠ID
                                var cingxiaoSubItem = itemSdeList.Where(n => n.ItemId == itemId && n.Barcode == barcode && n.ItemSellprice == PromotionPrice).ToList();
                                foreach (var item_1 in cingxiaoSubItem)
                                {
                                    item_1.PromotionHidden = sheetObj[k].SheetId;
                                    item_1.AllPromotionSheet = item_1.AllPromotionSheet + "," + sheetObj[k].SheetId;
                                }
                            }
                        }
                    }
                    itemCount.Add(element.num);
                    // The stock used by this sheet's count is deducted, so the sheets after it see
                    // only what remains.
                    foreach (DataRow item in rows)
                    {
                        var itemId = item["ItemId"].ToString();
                        var barcode = item["Barcode"].ToString();
                        var ThresholdQty = BaseUtil.VarToFloat(item["ThresholdQty"].ToString());
                        var itemObj_N = itemObj.Where(a => a.id == itemId && a.barcode == barcode).ToList();
                        itemObj_N.First().yuqty = itemObj_N.First().yuqty - ThresholdQty * element.num;
                    }
                }
                list.Add(itemCount);
                // 判断是否全为0,有几个商品就有几个键值，这个键值对应“商品名称”和“剩余数量”不为0就继续循环
                if (list.Last().Count() == 0)
                {
                    huang = false;
                }
                // Finds the last non-zero count. If there is none, the loop ends, so the final
                // vector in the list is all zeros.
                for (int k = list.Last().Count - 1; k >= 0; k--)
                {
                    huang = false;
                    if (list.Last()[k] > 0)
                    {
                        huang = true;
                        index = k;
                        break;
                    }
                }
                // Remaining stock is reset before the next vector is built.
                foreach (var item in itemObj)
                {
                    item.yuqty = item.qty;
                }
            }
            // 获取比较大的组合
            var groupNumber = serialNumber(dt, sheetObj, list, itemSdeList);
            CombinationTobase(list[groupNumber], sheetObj, dt, BranchId, itemSdeList);
        }

        /// <summary>
        /// 取得最大组合价格
        /// </summary>
        public int serialNumber(DataTable dt, List<CombinationModel> sheetObj, List<List<double>> list, List<ItemSellDetailEntry> itemSdeList)
        {
            // For each vector, the sheet thresholds are scaled by its counts, then the promotion
            // cost (quantity × promotion price) and the current cost are computed. The current
            // cost takes the needed quantity from that item's most expensive lines first. The
            // saving is current minus promotion cost. Example: 2 of X with promotion prices 4 and
            // 3, against lines at 5, saves 10 − 7 = 3.
            var itemObj = new Dictionary<int, double>();
            for (int k = 0; k < list.Count(); k++)
            {
                itemObj.Add(k, 0);
                var combination_dt = new List<DataRow>();
                for (int n = 0; n < sheetObj.Count(); n++)
                {
                    var rows = dt.Select("Id='" + sheetObj[n].SheetId + "'");

                    foreach (DataRow element in rows)
                    {
                        // Detached rows from NewRow only hold the scaled values and are never
                        // added to the table.
                        var newrow = dt.NewRow();
                        newrow["Id"] = element["Id"];
                        newrow["ItemId"] = element["ItemId"];
                        newrow["Barcode"] = element["Barcode"];
                        newrow["ThresholdQty"] = BaseUtil.VarToFloat(element["ThresholdQty"]) * list[k][n];
                        newrow["PromotionPrice"] = element["PromotionPrice"];
                        combination_dt.Add(newrow);
                    }
                }

                var combination_itemObj = new List<ItemModel>();
                foreach (DataRow element in combination_dt)
                {
                    string ItemId = element["ItemId"].ToString();
                    string Barcode = element["Barcode"].ToString();
                    double ItemQty = BaseUtil.VarToFloat(element["ThresholdQty"].ToString());
                    double PromotionPrice = BaseUtil.VarToFloat(element["PromotionPrice"].ToString());
                    var emt = combination_itemObj.Where(itemM => itemM.id == ItemId && itemM.barcode == Barcode).FirstOrDefault();
                    if (emt == null)
                    {
                        // Here yuqty accumulates promotion cost and qty accumulates the required
                        // quantity, per item and barcode.
                        combination_itemObj.Add(new ItemModel { id = ItemId, barcode = Barcode, yuqty = (ItemQty * PromotionPrice), qty = ItemQty });
                    }
                    else
                    {
                        emt.yuqty += (ItemQty * PromotionPrice);
                        emt.qty += ItemQty;
                    }
                }

                double sourceSum = 0;
                foreach (var eleI in combination_itemObj)
                {
                    var itemModels = itemSdeList.Where(a => a.ItemId == eleI.id && a.Barcode == eleI.barcode).OrderByDescending(a => a.ItemSellprice).ToList();
                    var saleQty = eleI.qty;
                    foreach (var item in itemModels)
                    {
                        // Takes up to the needed quantity from each line in price order until
                        // nothing is left.
                        if (item.ItemQty > saleQty)
                        {
                            sourceSum = sourceSum + (saleQty * item.ItemSellprice);
                            saleQty = 0;
                        }
                        else if (item.ItemQty == saleQty)
                        {
                            sourceSum = sourceSum + (item.ItemQty * item.ItemSellprice);
                            saleQty = saleQty - item.ItemQty;

                        }
                        else if (item.ItemQty < saleQty)
                        {
                            sourceSum = sourceSum + (item.ItemQty * item.ItemSellprice);
                            saleQty = saleQty - item.ItemQty;
                        }
                        if (saleQty == 0)
                        {
                            break;
                        }
                    }
                }
                itemObj[k] = sourceSum - BaseUtil.VarToFloat(combination_itemObj.Sum(a => a.yuqty), 3);
            }
            // OrderByDescending is stable, so the first vector wins ties; the all-zero vector
            // saves 0.
            int num = itemObj.OrderByDescending(a => a.Value).First().Key;
            return num;
        }

        /// <summary>
        /// 将促销组合写入商品明细
        /// </summary>
        public void CombinationTobase(List<double> list, List<CombinationModel> sheetObj, DataTable dt, string BranchId, List<ItemSellDetailEntry> itemSdeList)
        {
            // Rows of sheets with a non-zero count are scaled by that count. For each row, the
            // required quantity is consumed from the item's lines most expensive first, and each
            // consumed portion becomes a new line at the promotion price with status "B".
            var combination_dt = new List<DataRow>();
            for (int k = 0; k < list.Count(); k++)
            {
                if (list[k] == 0)
                {
                    continue;
                }
                var saleNum = list[k];
                var rows = dt.Select("Id='" + sheetObj[k].SheetId + "'");
                foreach (DataRow element in rows)
                {
                    var newrow = dt.NewRow();
                    newrow["Id"] = element["Id"];
                    newrow["ItemId"] = element["ItemId"];
                    newrow["Barcode"] = element["Barcode"];
                    newrow["ThresholdQty"] = BaseUtil.VarToFloat(element["ThresholdQty"]) * list[k];
                    newrow["PromotionPrice"] = element["PromotionPrice"];
                    combination_dt.Add(newrow);
                }
            }

            var taitemlist = new List<Item>();
            string promotionid = "";
            foreach (DataRow element in combination_dt)
            {
                var id = element["Id"].ToString();
                promotionid = id;
                string ItemId = element["ItemId"].ToString();
                var num = BaseUtil.VarToFloat(element["ThresholdQty"]);
                string Barcode = element["Barcode"].ToString();
                bool isItemBUnit = false;
                var ItemPrice = BaseUtil.VarToFloat(element["PromotionPrice"].ToString());
                // Sorting by descending sell price makes the combination replace the dearest
                // units.
                var itemModels = itemSdeList.Where(a => a.ItemId == ItemId && a.Barcode == Barcode).OrderByDescending(a => a.ItemSellprice).ToList();
                for (int i = 0; i < itemModels.Count(); i++)
                {
                    double num_ = 0;
                    double num2 = 0;
                    string itemsubno = itemModels[i].itemsubno;
                    isItemBUnit = itemModels[i].IsItemBarcodeUnit;
                    // A larger line is reduced in place. An equal or smaller line is removed from
                    // the basket by Guid and its retail price is remembered for the replacement
                    // line. Example: needing 3 with lines of 2 and 4 removes the 2 and leaves the
                    // 4 at 3.
                    if (itemModels[i].ItemQty > num)
                    {
                        num2 = num;
                        itemModels[i].ItemQty = itemModels[i].ItemQty - num;
                        itemModels[i].ItemPriceSum = itemModels[i].ItemQty * itemModels[i].ItemSellprice;
                        num = 0;
                    }
                    else if (itemModels[i].ItemQty == num)
                    {
                        num2 = num;
                        var HaoList = itemSdeList.Where(a => a.ItemGuid == itemModels[i].ItemGuid).ToList();
                        if (HaoList.Count() > 0)
                        {
                            itemSdeList.Remove(HaoList.First());
                            // 处理当促销数量比原数量少时的情况,扣掉数量后，需要把剩余的数量的成交价设置为原零售价
                            // 这块需要子条码没有促销时，先显示为原来的子条码。这样就可以区分为没有促销的子数据，还是可以促销但没打促销的数据。
                            num_ = HaoList.First().RetailPrice;
                        }
                        itemModels.RemoveAt(i);
                        i--;
                        num = 0;
                    }
                    else if (itemModels[i].ItemQty < num)
                    {
                        num = num - itemModels[i].ItemQty;
                        num2 = itemModels[i].ItemQty;
                        var HaoList = itemSdeList.Where(a => a.ItemGuid == itemModels[i].ItemGuid).ToList();
                        if (HaoList.Count() > 0)
                        {
                            itemSdeList.Remove(HaoList.First());
                            // 处理当促销数量比原数量少时的情况,扣掉数量后，需要把剩余的数量的成交价设置为原零售价
                            num_ = HaoList.First().RetailPrice;
                        }
                        itemModels.RemoveAt(i);
                        i--;
                    }
                    // The replacement is rebuilt from the branch item record; for a sub-barcode
                    // line, ItemPackage switches it to that package barcode.
                    var itemobjbyitem = _itemBll.SelectItem(BranchId, ItemId, "", true, "", "", false, false).First();
                    if (isItemBUnit)
                    {
                        _itemBll.ItemPackage(ref itemobjbyitem, Barcode, BranchId);
                    }
                    itemobjbyitem.ItemSellprice = ItemPrice;
                    itemobjbyitem.ItemQty = num2;
                    itemobjbyitem.itemsubno = itemsubno;
                    // When a whole line was consumed, its retail price carries over, so the saving
                    // is reported against the price that line showed.
                    if (num_ > 0)
                    {
                        itemobjbyitem.RetailPrice = num_;
                    }

                    taitemlist.Add(itemobjbyitem);
                    if (num == 0)
                    {
                        break;
                    }
                }
            }
            // All consumed portions are appended after the loop, so they are not seen as
            // consumable lines while rows are processed.
            foreach (var item in taitemlist)
            {
                var ItemEntry = new ItemSellDetailEntry();
                LoadItem(ItemEntry, item);
                ItemEntry.itemsubno = item.itemsubno;
                ItemEntry.PromotionFlag = "1";
                ItemEntry.ItemPriceStatus = "B";
                ItemEntry.PromotionHidden = promotionid;
                ItemEntry.AllPromotionSheet = item.AllPromotionSheet + "," + promotionid;
                itemSdeList.Add(ItemEntry);
            }
        }

        /// <summary>
        /// 分量促销
        /// </summary>
        public void ClsFullCounDiscount(string BranchId, Vip vip, List<ItemSellDetailEntry> itemSdeList)
        {
            // 首先是查询促销的表
            var dt = _proBll.ClsFullCounDiscount(BranchId, vip);

            // Category quantity promotion. Rows of one sheet name item categories with thresholds.
            // The qualifying quantity is summed across rows, and if it reaches the threshold, the
            // sheet's discount rate is applied to the eligible lines.
            if (dt != null && dt.Rows.Count != 0 && vip != null)
            {
                FilterPromotionCanNotJoin(dt, vip.Id, BranchId);
            }

            if (dt != null && dt.Rows.Count > 0)
            {
                // 分组第一个foreach
                var promotionId = (from DataRow dr in dt.Rows select dr["Id"]).GroupBy(a => a).Select(a => a.Key).ToList();
                foreach (string Id in promotionId)
                {
                    var rows = (from DataRow dr in dt.Rows where dr["Id"].ToString() == Id select dr).ToList();
                    // 获取优惠前20商品列表
                    var itemSdeList_MaisRatio = new List<ItemSellDetailEntry>();
                    var itemlist_one = new List<ItemSellDetailEntry>();
                    var itemSdeList_Remove = new List<ItemSellDetailEntry>();
                    bool isQ = false;
                    double saleIne = 0;
                    double PromotionDiscount = 0;
                    string vipDiscountFlag = "";

                    foreach (var element in rows)
                    {
                        string ItemClsId = element["E_ItemClsId"].ToString();
                        string pFlag = element["PromotionAmtFlag"].ToString();
                        var promotionQty = BaseUtil.VarToInt(BaseUtil.VarToFloat(element["ShresholdAmt"]));
                        string FoldedFlag = BaseUtil.VarToStr(element["FoldedFlag"]);
                        PromotionDiscount = BaseUtil.VarToFloat(element["PromotionDiscount"]);
                        vipDiscountFlag = element["VipDiscountFlag"].ToString();
                        // A line matches when its category starts with the row's category or
                        // follows a comma, e.g. row "01" matches category "0102".
                        var itemSdeList_one = itemSdeList.Where(a => ("," + a.ItemClsId).Contains("," + ItemClsId)).ToList();
                        // Lines already claimed by an earlier row of this sheet are excluded, so
                        // no line is counted twice.
                        foreach (var item in itemSdeList_Remove)
                        {
                            itemSdeList_one = itemSdeList_one.FindAll(a => a.ItemGuid != item.ItemGuid);
                        }
                        var itemlist_one_one = new List<ItemSellDetailEntry>();
                        itemlist_one_one = itemSdeList_one.ToList();
                        foreach (var item in itemSdeList_one)
                        {
                            // 首先剔除指定商品
                            if (_proBll.IsInOutsideItems(Id, item.ItemId, item.Barcode))
                            {
                                itemlist_one_one.Remove(item);
                            }
                        }
                        // The quantity accumulates across rows and is rounded to three decimals.
                        // PromotionAmtFlag "0" counts only "A" lines.
                        saleIne = BaseUtil.VarToFloat(saleIne + itemlist_one_one.Where(a => pFlag == "1" || (pFlag == "0" && a.ItemPriceStatus == "A")).Sum(a => a.ItemQty), 3);
                        if (saleIne > 0)
                        {
                            itemSdeList_Remove.AddRange(itemSdeList_one);
                        }
                        // FoldedFlag "1" allows any line not already at status "M"; "0" allows
                        // only plain "A" lines.
                        itemSdeList_MaisRatio = itemSdeList_MaisRatio.Union(itemSdeList_one.Where(a => (FoldedFlag == "1" && a.ItemPriceStatus != "M") || (FoldedFlag == "0" && a.ItemPriceStatus == "A"))).ToList();
                        // Overwritten per row, so the final decision compares the accumulated
                        // quantity with the last row's threshold.
                        isQ = saleIne >= promotionQty;
                    }

                    if (isQ)
                    {
                        foreach (var element in itemSdeList_MaisRatio)
                        {
                            // When the sheet does not stack with the member discount and the
                            // member has a preferential class, the line becomes retail × rate, but
                            // only if that is lower. Example: retail 10, rate 0.8 and current
                            // price 9 give 8 with status "A".
                            if (vipDiscountFlag == "0" && vip != null && !string.IsNullOrEmpty(vip.Id) && vip.VipClsMode.PreferentialFlag == "1" && element.RetailPrice > 0)
                            {
                                var nowStandardPrice = element.RetailPrice;
                                if (!_proBll.IsInOutsideItems(Id, element.ItemId, element.Barcode))
                                {
                                    nowStandardPrice = element.RetailPrice * PromotionDiscount;
                                    element.ItemPriceStatus = "M";
                                }
                                if (element.ItemSellprice > nowStandardPrice)
                                {
                                    element.ItemSellprice = nowStandardPrice;
                                    element.ItemPriceSum = element.ItemSellprice * element.ItemQty;
                                    element.ItemPriceStatus = "A";
                                    element.PromotionFlag = "1";
                                    element.PromotionHidden = Id;
                                    element.AllPromotionSheet = element.AllPromotionSheet + "," + Id;
                                }
                            }
                            else
                            {
                                // Otherwise the rate multiplies the current sell price (excluded
                                // items keep their price), and the line is marked as promoted by
                                // this sheet.
                                if (!_proBll.IsInOutsideItems(Id, element.ItemId, element.Barcode))
                                {
                                    element.ItemSellprice = (element.ItemSellprice) * PromotionDiscount;
                                    element.ItemPriceStatus = "M";
                                }
                                element.ItemPriceSum = element.ItemSellprice * element.ItemQty;
                                element.PromotionFlag = "1";
                                element.PromotionHidden = Id;

                                element.AllPromotionSheet = element.AllPromotionSheet + "," + Id;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 满折促销
        /// </summary>
        public void FullDiscount(string BranchId, Vip vip, List<ItemSellDetailEntry> itemSdeList)
        {
            // Aliases the basket list unless narrowed below, so the discount changes the real
            // lines.
            var itemlist_A = itemSdeList;
            // 前20栏中包含的总金额
            var Pre20ItemSum = BaseUtil.VarToFloat(itemlist_A.Sum(a => a.ItemPriceSum), 3);
            // 优惠栏中的总金额
            var tispecialItemSum = BaseUtil.VarToFloat(itemlist_A.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3);
            // 首先是查询促销的表
            var dt = _proBll.FullDiscount(BranchId, vip, Pre20ItemSum, tispecialItemSum);

            if (dt != null && dt.Rows.Count != 0 && vip != null)
            {
                FilterPromotionCanNotJoin(dt, vip.Id, BranchId);
            }

            if (dt == null || dt.Rows.Count == 0) return;

            // Only the first returned sheet is applied.
            var foldType = dt.Rows[0]["FoldedFlag"].ToString();
            var pId = dt.Rows[0]["Id"].ToString();

            // FoldedFlag "0" restricts the discount to lines not promoted yet.
            if (foldType == "0")
            {
                itemlist_A = itemlist_A.Where(a => a.PromotionFlag == "0").ToList(); //剔除掉优惠价格
            }
            // 促销折扣
            var discount = BaseUtil.VarToFloat(dt.Rows[0]["PromotionDiscount"].ToString());
            // Every selected line is multiplied by the rate and marked "C", e.g. 10 × 0.9 = 9.
            foreach (var item in itemlist_A)
            {
                item.ItemSellprice = item.ItemSellprice * discount;
                item.ItemPriceStatus = "C";
                item.ItemPriceSum = item.ItemSellprice * item.ItemQty;
                item.PromotionFlag = "1";
                item.PromotionHidden = pId;
            }
        }

        /// <summary>
        /// 指定商品促销
        /// </summary>
        public void DestineItemFavorable(string BranchId, Vip vip, List<ItemSellDetailEntry> itemSdeList)
        {
            // 首先是查询促销的表
            var dt = _proBll.DestineItemFavorable(BranchId, vip);

            // Specified-item promotion: distinct sheet headers (value equality on the anonymous
            // type). Each sheet's matching lines must reach a spend threshold, and the saving is
            // then spread over those lines in proportion to their subtotals.
            var promotionId = (from DataRow dr in dt.Rows
                               select new
                               {
                                   Id = dr.Field<string>("Id"),
                                   MultiplicateFlag = dr.Field<string>("MultiplicateFlag"),
                                   ShresholdAmt = BaseUtil.VarToFloat(dr["ShresholdAmt"]),
                                   ProfitAmt = BaseUtil.VarToFloat(dr["ProfitAmt"]),
                                   PromotionAmtFlag = dr["PromotionAmtFlag"]
                               }).GroupBy(a => a).Select(a => new
                               {
                                   a.Key.Id,
                                   a.Key.MultiplicateFlag,
                                   a.Key.ShresholdAmt,
                                   a.Key.ProfitAmt,
                                   PromotionAmtFlag = a.Key.PromotionAmtFlag.ToString()
                               }).ToList();

            foreach (var PromotonInfo in promotionId)
            {
                // 这就是指定商品的促销ID
                // 取出某个ID的集合
                var ItemTable = (from DataRow dr in dt.Rows where dr["Id"].ToString() == PromotonInfo.Id select new { ItemId = dr["ItemId"].ToString(), Barcode = dr["Barcode"].ToString(), ItemPS = dr["Id"].ToString() }).ToList();
                // Candidates are lines of any status except "F" and "D". PromotionAmtFlag "0" also
                // excludes lines that are already promoted.
                var ItemTableT = (from itemObj in itemSdeList
                                  where (PromotonInfo.PromotionAmtFlag == "1" || (PromotonInfo.PromotionAmtFlag == "0" && itemObj.PromotionFlag == "0")) && itemObj.ItemPriceStatus != "F" && itemObj.ItemPriceStatus != "D"
                                  select new
                                  {
                                      itemObj.ItemGuid,
                                      ItemSum = itemObj.ItemPriceSum,
                                      itemObj.ItemId,
                                      itemObj.Barcode
                                  }).ToList();
                // Lines with zero or negative subtotals are dropped so returns do not count toward
                // the threshold.
                ItemTableT = ItemTableT.Where(x => x.ItemSum > 0).ToList();
                // 剔除取得出来的促销金额不足的情况
                for (int i = 0; i < ItemTableT.Count; i++)
                {
                    var thetableitemId = ItemTableT[i].ItemId;
                    var thetableBarcode = ItemTableT[i].Barcode;
                    // Keeps only lines whose item and barcode are listed on this sheet; removal
                    // steps i back to recheck the shifted index.
                    if (ItemTable.Where(w => w.ItemId == thetableitemId && w.Barcode == thetableBarcode).Count() > 0)
                    {
                        continue;
                    }
                    ItemTableT.Remove(ItemTableT[i]);
                    i--;
                }

                if (BaseUtil.VarToFloat(ItemTableT.Sum(a => a.ItemSum), 3) >= PromotonInfo.ShresholdAmt)
                {
                    var ProfitAmt = PromotonInfo.ProfitAmt;
                    // MultiplicateFlag "1" multiplies the saving by floor(total ÷ threshold), e.g.
                    // total 250 and threshold 100 give twice the saving.
                    if (PromotonInfo.MultiplicateFlag == "1")
                    {
                        ProfitAmt = PromotonInfo.ProfitAmt * Math.Floor(BaseUtil.VarToFloat(ItemTableT.Sum(a => a.ItemSum), 3) / PromotonInfo.ShresholdAmt);//修复小数金额问题 3.86/3.86=0.99999999999999998 通过此地方进行复原操作
                    }

                    var TotalSum = BaseUtil.VarToFloat(ItemTableT.Sum(a => a.ItemSum), 3);

                    foreach (var itemElement in ItemTableT)
                    {
                        var _guid = itemElement.ItemGuid;

                        var itr = itemSdeList.Where(a => a.ItemGuid == _guid);
                        itr.First().ItemPriceStatus = "F";
                        // Each line loses subtotal ÷ total × saving, and its unit price is
                        // recomputed. Example: lines of 60 and 40 with a saving of 10 become 54
                        // and 36.
                        itr.First().ItemPriceSum = itr.First().ItemPriceSum - itr.First().ItemPriceSum / TotalSum * ProfitAmt;
                        itr.First().ItemSellprice = itr.First().ItemPriceSum / itr.First().ItemQty;
                        itr.First().PromotionFlag = "1";
                        itr.First().PromotionHidden = PromotonInfo.Id;

                        itr.First().AllPromotionSheet = itr.First().AllPromotionSheet + "," + PromotonInfo.Id;
                    }
                }

            }

        }

        /// <summary>
        /// 全场促销
        /// </summary>
        public void AllFavorable(string BranchId, Vip vip, List<ItemSellDetailEntry> itemSdeList)
        {
            // Whole-store promotion, over positive lines not already at status "P" or "D". It uses
            // the first returned sheet and spreads its saving proportionally like the
            // specified-item stage.
            var itemlist_A = itemSdeList.Where(a => a.ItemPriceStatus != "P" && a.ItemPriceStatus != "D").ToList();
            itemlist_A = itemlist_A.Where(x => x.ItemQty > 0).ToList();
            // 获取前20商品列表的总金额
            var Pre20ItemSum = BaseUtil.VarToFloat(itemlist_A.Sum(a => a.ItemPriceSum), 3);
            // 优惠栏中的总金额
            var tiSpecial = BaseUtil.VarToFloat(itemlist_A.Where(a => a.PromotionFlag == "0").Sum(a => a.ItemPriceSum), 3);
            // 首先是查询促销的表
            var dt = _proBll.AllFavorable(BranchId, vip, Pre20ItemSum, tiSpecial);

            if (dt == null || dt.Rows.Count == 0) return;

            var id = dt.Rows[0]["Id"].ToString();
            //增加促销金额处理
            var ProfitAmt = BaseUtil.VarToFloat(dt.Rows[0]["ProfitAmt"]);
            var PromotionAmtFlag = dt.Rows[0]["PromotionAmtFlag"].ToString();
            // PromotionAmtFlag "0" limits the saving to lines not promoted yet.
            if (PromotionAmtFlag == "0") //0-优惠参与促销的商品
            {
                itemlist_A = itemlist_A.Where(a => a.PromotionFlag == "0").ToList();
            }
            var TotalPriceSum = BaseUtil.VarToFloat(itemlist_A.Sum(a => a.ItemPriceSum), 3);
            // MultiplicateFlag "1" repeats the saving once for each full threshold reached.
            if (dt.Rows[0]["MultiplicateFlag"].ToString() == "1")//满额多倍累计
            {
                ProfitAmt = ProfitAmt * Math.Floor(BaseUtil.VarToFloat(itemlist_A.Sum(a => a.ItemPriceSum), 3) / BaseUtil.VarToFloat(dt.Rows[0]["ShresholdAmt"]));//修复小数金额问题 3.86/3.86=0.99999999999999998 通过此地方进行复原操作
            }
            foreach (var item in itemlist_A)
            {
                item.ItemPriceStatus = "P";
                // Proportional share, e.g. subtotals 30 and 70 with a saving of 5 become 28.5 and
                // 66.5; each unit price is the new subtotal ÷ quantity.
                item.ItemPriceSum = item.ItemPriceSum - item.ItemPriceSum / TotalPriceSum * ProfitAmt;
                item.ItemSellprice = item.ItemPriceSum / item.ItemQty;
                item.PromotionFlag = "1";
                item.PromotionHidden = id;
                item.AllPromotionSheet = item.AllPromotionSheet + "," + id;
            }
        }

        public double GetItemCXcount(string ItemId, string Barcode, double num, List<ItemSellDetailEntry> itemSdeList)
        {
            return itemSdeList.Where(a => a.ItemId == ItemId && a.Barcode == Barcode && (num > 0 ? a.ItemQty > 0 : a.ItemQty < 0) && (a.ItemPriceStatus == "A" || a.ItemPriceStatus == "B")).Sum(a => a.ItemQty);
        }

        /// <summary>
        /// 会员是否可以参加促销活动
        /// </summary>
        /// <param name="vipId">会员ID</param>
        /// <param name="entity">促销限制条件</param>
        public bool VipCanJoinPromotion(string vipId, PromotionVipLimitEntity entity, string BranchId)
        {
            // No lookup happens when both limits are zero. Otherwise VipDao decides from the
            // member's day and month usage of this sheet at the branch.
            if (entity.MonthLimit == 0 && entity.DayLimit == 0)
                return true;
            VipDao _vipdao = new VipDao(_custBr);
            bool _canjoin = _vipdao.GetVipDayMonthRetailTimes(vipId, entity.PromotionId, BranchId);
            return _canjoin;
        }


        /// <summary>
        /// 过滤掉不值得参加的促销
        /// </summary>
        /// <param name="promotionDt"></param>
        /// <param name="vipId"></param>
        /// <param name="branchId"></param>
        public void FilterPromotionCanNotJoin(DataTable promotionDt, string vipId, string branchId)
        {
            // Removes, in place, promotion rows with PromotionFlag "1" that the member has reached
            // the day or month limit for, so the caller sees only joinable rows. Rows are
            // collected first because removing them while enumerating the row collection would
            // fail.
            var list = new List<DataRow>();
            foreach (DataRow dr in promotionDt.Rows)
            {
                var promoFlag = BaseUtil.VarToStr(dr["PromotionFlag"]);
                if (promoFlag != "1")
                    continue;

                var sheetId = BaseUtil.VarToStr(dr["Id"]);
                var dayLimit = BaseUtil.VarToInt(dr["VipJoinTimesPreDay"]);
                var monthLimit = BaseUtil.VarToInt(dr["VipJoinTimesPreMonth"]);
                var canJoin = VipCanJoinPromotion(vipId, new PromotionVipLimitEntity()
                {
                    PromotionId = sheetId,
                    DayLimit = dayLimit,
                    MonthLimit = monthLimit
                }, branchId);

                if (!canJoin)
                    list.Add(dr);
            }

            list.ForEach(a => { promotionDt.Rows.Remove(a); });
        }

        /// <summary>
        /// Return商品列表
        /// </summary>
        public List<Selrolio.Model.Erp.Item> ChangeItemSellPromotion(List<ItemSellDetailEntry> itemSdeList)
        {
            // Maps valid lines to output items in list order.
            var items = new List<Selrolio.Model.Erp.Item>();

            Selrolio.Model.Erp.Item myitem = null;
            for (int i = 0; i < itemSdeList.Count(); i++)
            {
                myitem = new Selrolio.Model.Erp.Item();
                // Output ids are positions starting at 1, not item ids.
                myitem.Id = i + 1;
                myitem.item_no = BaseUtil.VarToStr(itemSdeList[i].ItemId);
                myitem.res_item_subno = BaseUtil.VarToStr(itemSdeList[i].itemsubno);
                myitem.item_subno = BaseUtil.VarToStr(itemSdeList[i].Barcode);
                myitem.item_name = BaseUtil.VarToStr(itemSdeList[i].ItemName);
                myitem.unit_no = BaseUtil.VarToStr(itemSdeList[i].UnitName);
                myitem.item_size = BaseUtil.VarToStr(itemSdeList[i].ItemSize);
                // 此处将信息转为C#提供的数据格式
                myitem.source_price = BaseUtil.VarToDecimal(itemSdeList[i].RetailPrice);
                myitem.sale_price = BaseUtil.VarToDecimal(itemSdeList[i].ItemSellprice);
                myitem.spec_flag = BaseUtil.VarToStr(itemSdeList[i].PromotionFlag);
                myitem.spec_flowid = BaseUtil.VarToStr(itemSdeList[i].AllPromotionSheet);
                // The scanned barcode is reported as res_item only for scale-label lines, which
                // also sets res to true.
                myitem.res_item = itemSdeList[i].IsFresh ? BaseUtil.VarToStr(itemSdeList[i].Barcode) : "";
                myitem.sale_qty = BaseUtil.VarToDecimal(itemSdeList[i].ItemQty);
                // The minimum price is scaled by the unit factor, so a package unit reports the
                // minimum for the whole package.
                myitem.min_saleprice = BaseUtil.VarToDecimal(itemSdeList[i].MinRetailPrice * itemSdeList[i].UnitFactor);
                myitem.item_clsno = BaseUtil.VarToStr(itemSdeList[i].ItemClsId);
                // The subtotal is rounded to two decimals through an "f2" string, as in the basket
                // totals.
                myitem.subtotal = BaseUtil.VarToDecimal(itemSdeList[i].ItemPriceSum.ToString("f2"));
                myitem.Sourcesubtotal = BaseUtil.VarToDecimal((itemSdeList[i].RetailPrice * itemSdeList[i].ItemQty).ToString("f2"));
                // A line counts as promoted whenever its sale price is below its retail price,
                // whatever promotion flag it carries.
                myitem.IsPromotion = myitem.source_price > myitem.sale_price;
                myitem.res = !string.IsNullOrWhiteSpace(myitem.res_item);
                items.Add(myitem);
            }

            return items;
        }
    }
}
