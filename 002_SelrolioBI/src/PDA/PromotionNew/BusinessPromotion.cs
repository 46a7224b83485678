/*
 * Prices a PDA request (barcode lines with counts, a branch and an optional member number) and
 * returns a PromotionModel, with one static entry point per backend. The YS path merges lines,
 * resolves them through MerchandiseHelper and prices them with BusinessPromotionYS. The ZY and YD
 * paths total quantities per barcode, pass them as comma-joined strings to SaleOrderDI, and map
 * the returned DataSet tables into Item lists kept in request order. The BLDPro path hands the
 * whole request to ComputeItemDetailsPriceBLL. Every entry point catches exceptions and answers
 * through CommonDealReturnModel.Fail with code "-9" and the exception message.
 */
using Selrolio.BI.ZhongTai;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// Holds no state; each method builds its own ReturnModel and services per call, so the entry
    /// points can be called in any order.
    /// </summary>
    public class BusinessPromotion
    {
        /// <summary>
        /// 促销活动接口处理方法-实现类
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <returns></returns>
        public static ReturnModel<PromotionModel> GetNewPromotionForYS(SysLogChannel sysLogChannel, ItemPriceReq2 req)

        {
            // The stopwatch covers only the merging and mapping steps; it is stopped before
            // GetItemList, so the logged time excludes lookup and pricing.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // rtnModel is the template that Success or Fail fills in, so every return path of this
            // method hands back this same instance.
            ReturnModel<PromotionModel> rtnModel = new ReturnModel<PromotionModel>() { Data = new PromotionModel() };
            try
            {
                var objInstrance_so = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
                #region 合并货号相同且为称重条码的商品
                if (req.itemlist != null && req.itemlist.Count > 0)
                {
                    int order = 0;
                    req.itemlist.ForEach(r => { r.order = order + 1; order = r.order; });

                    // freshno is the barcode prefix that marks weighed goods; a null value makes
                    // .Length throw, which ends in the generic "-9" failure.
                    string freshno = objInstrance_so.GetPosPluFreshno();
                    int len = freshno.Length;
                    // A line counts as weighed when its barcode has 13 or 18 characters and begins
                    // with freshno; for a two-character prefix, the barcode's first two characters
                    // must match it.
                    var freshItemList = req.itemlist.Where(a => a.itemsubno.Length > 2 && (a.itemsubno.Length == 13 || a.itemsubno.Length == 18) && a.itemsubno.Substring(0, (len > a.itemsubno.Length ? a.itemsubno.Length : len)) == freshno).ToList();
                    // The JSON round trip creates separate copies of the weighed lines, so they
                    // survive the Remove calls below and are never merged by barcode.
                    var returnFresh = JsonHelper.ToJsonT<List<CombinationReq5>>(JsonHelper.ToJsonStr(freshItemList));
                    foreach (var x in freshItemList)
                    {
                        // Removing the weighed lines keeps them out of the grouping, so two
                        // weighed lines with the same barcode stay two entries.
                        req.itemlist.Remove(x);
                    }
                    // Merges non-weighed lines per barcode: A(count 2, order 1), B(1, order 2),
                    // A(3, order 3) become A(5, order 1) and B(1, order 2). The new objects carry
                    // only these three fields.
                    var itemlist = req.itemlist.GroupBy(t => new { t.itemsubno }).Select(m => new CombinationReq5
                    {
                        itemsubno = m.Key.itemsubno,
                        count = m.Sum(o => o.count),
                        order = m.Min(o => o.order)
                    }).ToList();
                    // Weighed lines go after the merged ones, each keeping its own count and
                    // order.
                    itemlist.AddRange(returnFresh);
                    req.itemlist = itemlist;
                }
                else
                {
                    // A null or empty list becomes an empty one, so the later steps run and price
                    // nothing instead of throwing.
                    req.itemlist = new List<CombinationReq5>();
                }
                // Branch and member number are stamped on every line because the merged objects
                // were created without them.
                req.itemlist.ForEach(r => { r.branchno = req.branchno; r.vipno = req.vipno; });

                #endregion
                var list = new List<BasePromotionReqItem>();
                foreach (var x in req.itemlist)
                {
                    list.Add(new BasePromotionReqItem()
                    {
                        BranchNo = x.branchno,
                        Count = x.count,
                        ItemSubNo = x.itemsubno,
                        VipNo = x.vipno,
                        Order = x.order
                    });
                }
                #region 取商品集合
                sw.Stop();
                var sw1 = sw.ElapsedMilliseconds;
                SysLogHelper.Debug(sysLogChannel, "PDA:GetNewPromotion", "执行GetNewPromotionForYS，准备开始执行GetItemList,总共使用了:" + sw1.ToString() + "毫秒 ");
                // Item1 holds the items that could be resolved; Item2 lists the barcodes that
                // could not, and those are reported rather than priced.
                Tuple<List<Item>, List<ErrorItemSubno>> items = MerchandiseHelper.GetItemList(sysLogChannel,list);
                #endregion
                // Only resolved items are priced; unresolved barcodes reach the caller only
                // through ErrorItemList.
                KmmResult<PromotionModel> resItemModel = new BusinessPromotionYS().GetItemPrice(sysLogChannel, items.Item1, req.branchno, req.vipno);
                // Success needs both code "0000" and IsOk; anything else passes the pricing
                // message and data through as a failure.
                if (resItemModel.code == "0000" && resItemModel.IsOk)
                {
                    if (items.Item2 != null && items.Item2.Count > 0)
                    {
                        // A fresh list is assigned here, so any ErrorItemList set by the pricing
                        // call is replaced by the unresolved barcodes.
                        resItemModel.data.ErrorItemList = new List<ErrorItemSubno>();
                        resItemModel.data.ErrorItemList.AddRange(items.Item2);
                    }

                    return CommonDealReturnModel.Success<PromotionModel>(rtnModel, resItemModel.data);
                }
                else
                {
                    return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", resItemModel.msg, resItemModel.data);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other entry points, this catch does not log the exception.
                return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 促销活动接口处理方法-实现类
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public static ReturnModel<PromotionModel> GetNewPromotionForZY(SysLogChannel sysLogChannel, ItemPriceReq2 req)
        {
            ReturnModel<PromotionModel> rtnModel = new ReturnModel<PromotionModel>() { Data = new PromotionModel() };
            // Totals quantity per barcode, so lines A×2 and A×1 become one row A with 3. A null
            // itemlist leaves rows null, which leads to the parameter failure below.
            var rows = req.itemlist?.GroupBy(x => x.itemsubno).Select(x => new Item { item_subno = x.Key, sale_qty = x.Sum(y => y.count) }).ToList();
            // items and rows are the same list; rows is later the reference for gift splitting and
            // output order.
            var items = rows;
            try
            {
                if (items == null)
                {
                    return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", "请求参数不能为空", null);
                }
                string arritems = string.Empty;
                string arrqtys = string.Empty;

                // Builds two parallel comma-terminated strings, where position n in one matches
                // position n in the other: rows A(3) and B(1) give "A,B," and "3,1,".
                items.ForEach(x =>
                {
                    arritems = arritems + x.item_subno + ",";
                    arrqtys = arrqtys + x.sale_qty.ToString() + ",";
                });

                // type stays null unless ZhongTai mode is on and a member number is present, so
                // the null-conditionals below then pass nulls to the data layer.
                SsPrGetVipDetailZT type = null;
                var isZhongTai = ZhongTaiBI.IsZhongTai(sysLogChannel);
                if (isZhongTai && !string.IsNullOrWhiteSpace(req.vipno))
                {
                    type = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(sysLogChannel)
                    .ZhongTaiGetVipDetail(req.vipno);
                }

                // The result DataSet must have exactly three tables. Table 0 holds priced rows and
                // error rows, told apart by ErrMsg. Table 1 holds gifts, each with quantity 1 as a
                // placeholder. Table 2 holds order-level discounts, of which only the first row
                // with flagOrdDis "1" is used, or null if none.
                var dsResult = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel)
                    .GetNewPromotionForZY(arritems, arrqtys
                    , req.branchno, req.vipno, isZhongTai, type?.type_no, type?.preferentialType, type?.discount);
                // Any other table count is treated as a malformed result. Prices, quantities and
                // integral amounts arrive as strings and go through Convert.ToDecimal, so an
                // unparsable value throws into the catch.
                if (dsResult?.Tables?.Count == 3)
                {
                    //商品列表
                    var itemList = dsResult?.Tables[0].AsEnumerable().Where(t => string.IsNullOrEmpty(t.Field<string>("ErrMsg"))).Select(t => new Item
                    {
                        item_no = t.Field<string>("ItemNo"),       //item_no 品号 
                        res_item_subno = t.Field<string>("ResItemSubNo"), //res_item_subno 被赠送商品条码
                        item_subno = t.Field<string>("ItemSubNo"), //item_subno 条码,
                        item_name = t.Field<string>("ItemName"),  //item_name 商品名称
                        unit_no = t.Field<string>("unit_no"),      //unit_no 单位,
                        item_size = t.Field<string>("item_size"),  //item_size 规格,
                        source_price = Convert.ToDecimal(t.Field<string>("BasePrice")),//source_price 源价格+
                        sale_price = Convert.ToDecimal(t.Field<string>("CurPrice")),//sale_price 销售价+
                        spec_flag = t.Field<string>("SpecType") ?? ""
                ,     // spec_flag 特价标志——No：会员价(原价)，B：会员价(特价)，All：永久特价，Month：月特价，Week：周特价，Day：日特价，Zksp：特价促销，Hygg：货样规格，zdy：自定义活动，js：加三，ms：满三，jw加五，ms：满五
                        res_item = Convert.ToDecimal(t.Field<string>("res_amount")) > 0 ? t.Field<string>("ItemSubNo") : "",      //res_item 是否属于赠品
                        sale_qty = Convert.ToDecimal(t.Field<string>("Qty")),      //sale_qty 
                        res = Convert.ToDecimal(t.Field<string>("res_amount")) > 0,      //res 是否属于赠品, true/false
                        item_clsno = t.Field<string>("ItemCls"),//a.item_clsno dep1_no,a.dep2_no,a.dep3_no,a.dep4_no,a.dep5_no,a.div_no,a.kind_no,a.cls_no,
                        Sourcesubtotal = Convert.ToDecimal(t.Field<string>("BasePrice")) * Convert.ToDecimal(t.Field<string>("Qty")),
                        subtotal = Convert.ToDecimal(t.Field<string>("CurPrice")) * Convert.ToDecimal(t.Field<string>("Qty")),
                        spec_jf = Convert.ToDecimal(t.Field<string>("SpecIntegral")),//积分翻倍金额
                        deduct_jf = Convert.ToDecimal(t.Field<string>("DeductIntegral"))//积分抵扣金额
                    }).ToList();
                    //错误消息
                    var errMsgList = dsResult?.Tables[0].AsEnumerable().Where(t => !string.IsNullOrEmpty(t.Field<string>("ErrMsg"))).Select(t => new ErrorItemSubno()
                    {
                        ItemSubNo = t.Field<string>("ItemSubNo"),
                        Msg = t.Field<string>("ErrMsg")
                    }).ToList();

                    //处理赠品
                    var giftItems = dsResult?.Tables[1].AsEnumerable().Select(t => new Item
                    {
                        item_no = t.Field<string>("item_no"),       //item_no 品号 
                        item_subno = t.Field<string>("item_subno"), //item_subno 条码,
                        item_name = t.Field<string>("item_name"),  //item_name 商品名称
                        source_price = Convert.ToDecimal(t.Field<string>("base_price")),

                        sale_price = Convert.ToDecimal(t.Field<string>("other2")),
                        subtotal = Convert.ToDecimal(t.Field<string>("other2")),
                        sale_qty = new decimal(1.0),//此处仅仅作为传输参数，返回数据时将数量设换成真实赠送数量

                        Sourcesubtotal = Convert.ToDecimal(t.Field<string>("other1")),
                        spec_flag = string.IsNullOrWhiteSpace(t.Field<string>("sheet_no")) ? "0" : "1",
                    }).ToList();

                    //处理满减，满折，满送，活动
                    var discList = dsResult?.Tables[2].AsEnumerable().Where(t => t.Field<string>("flagOrdDis") == "1").Select(t => new reducecash
                    {
                        pay_way = "W",           //String    支付方式编码 --payway的其中一条记录
                        sell_way = "A",           //String    销售方式编码
                        coin_no = "RMB",            //String    币种编码
                        coin_rate = 1,    //BigDecimal    币别汇率
                        pay_amount = Convert.ToDecimal(t.Field<string>("amount")),   //BigDecimal    实际金额
                        spec_flag = string.IsNullOrWhiteSpace(t.Field<string>("sheetno")) ? "0" : "1",
                        ReduceApplyItemSubNos = GetZyReduceApplyItemSubNos(t.Field<string>("itemJson"))

                    }).FirstOrDefault();

                    // Split copies are collected here and appended after the loop, so itemList is
                    // not changed while it is being enumerated.
                    List<Item> resItems = new List<Item>();
                    //拆分称重条码无法拆分的赠送商品
                    rows.ForEach(x =>
                    {
                        // Splitting applies only when the requested total is at least 2 and some
                        // gift row (res true) is tied to this barcode through res_item_subno.
                        if (x.sale_qty >= 2 && itemList.Exists(y => y.res_item_subno == x.item_subno && y.res))
                        {
                            // allQty sums every row tied to the barcode, gift or not. unitQty is
                            // the quantity per requested unit: a request of 3 with tied rows
                            // totalling 6 gives unitQty 2.
                            var allQty = itemList.Where(y => y.res_item_subno == x.item_subno).Sum(y => y.sale_qty);
                            var unitQty = allQty / x.sale_qty;
                            itemList.ForEach(y =>
                            {
                                if (y.res_item_subno == x.item_subno)
                                {
                                    // itemqty is how many units this row covers. A row of 4 with
                                    // unitQty 2 gives 2, so the loop runs once: the row drops to 2
                                    // and one copy of 2 is added.
                                    var itemqty = y.sale_qty / unitQty;
                                    // The loop stops once itemqty is 1 or less, so the original
                                    // row always keeps at least one unit; a row covering 2.5 units
                                    // keeps 1.5 units' worth.
                                    while (itemqty > 1)
                                    {
                                        itemqty = itemqty - 1;
                                        y.sale_qty -= unitQty;
                                        Item curitem = new Item()
                                        {
                                            item_no = y.item_no,
                                            res_item_subno = y.res_item_subno,
                                            item_subno = y.item_subno,
                                            item_name = y.item_name,
                                            unit_no = y.unit_no,
                                            item_size = y.item_size,
                                            source_price = y.source_price,
                                            sale_price = y.sale_price,
                                            spec_flag = y.spec_flag,
                                            res_item = y.res_item,
                                            sale_qty = unitQty,
                                            res = y.res,
                                            item_clsno = y.item_clsno,
                                            Sourcesubtotal = y.source_price * unitQty,
                                            subtotal = y.sale_price * unitQty,
                                            spec_jf = y.spec_jf,
                                            deduct_jf = y.deduct_jf
                                        };
                                        // Each copy carries one unit's quantity, with subtotals
                                        // recomputed from it; the other fields are copied from the
                                        // row.
                                        resItems.Add(curitem);
                                    }
                                    // The shrunken row's totals are recomputed from its remaining
                                    // quantity. This also runs for tied rows that needed no split.
                                    y.Sourcesubtotal = y.source_price * y.sale_qty;
                                    y.subtotal = y.sale_price * y.sale_qty;
                                }
                            });
                        }
                    });
                    // Copies follow all original rows, and the ordering pass below groups them
                    // with their source barcode.
                    itemList.AddRange(resItems);
                    //排序
                    List<Item> sortitems = new List<Item>();
                    // Output follows request order: for each requested barcode, all rows whose
                    // res_item_subno equals it are added. Rows tied to no requested barcode are
                    // left out of ItemList.
                    rows.ForEach(x =>
                    {
                        if(!sortitems.Exists(y => y.res_item_subno == x.item_subno))
                        {
                            sortitems.AddRange(itemList.Where(t => t.res_item_subno == x.item_subno));
                        }
                    });

                    // Gifts, the order discount and error rows are returned beside the ordered
                    // item list; gift quantities are still the placeholder 1.
                    return CommonDealReturnModel.Success<PromotionModel>(rtnModel, new PromotionModel()
                    {
                        ItemList = sortitems,
                        ReduceCashInfo = discList,
                        ErrorItemList = errMsgList,
                        GiftItems = giftItems
                    });
                }
                else
                {
                    // Reached whenever the table count is not exactly three, including a null
                    // DataSet.
                    return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", "数据结果集返回异常", null);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged before the failure is built, so the caller sees only
                // ex.Message.
                SysLogHelper.Error(sysLogChannel, ex);
                return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// 促销活动接口处理方法-实现类
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public static ReturnModel<PromotionModel> GetNewPromotionForYD(SysLogChannel sysLogChannel, ItemPriceReq2 req)
        {
            ReturnModel<PromotionModel> rtnModel = new ReturnModel<PromotionModel> { Data = new PromotionModel() };
            // Same per-barcode aggregation as the ZY path; a null itemlist fails with the
            // parameter message.
            var rows = req.itemlist?.GroupBy(x => x.itemsubno)
                .Select(x => new Item
                {
                    item_subno = x.Key,
                    sale_qty = x.Sum(y => y.count)
                }).ToList();
            var items = rows;
            try
            {
                if (items == null)
                {
                    return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", "请求参数不能为空", null);
                }
                string arritems = string.Empty;
                string arrqtys = string.Empty;

                // Builds the same parallel comma-terminated barcode and quantity strings as the ZY
                // path.
                items.ForEach(x =>
                {
                    arritems = arritems + x.item_subno + ",";
                    arrqtys = arrqtys + x.sale_qty.ToString() + ",";
                });

                SsPrGetVipDetailZT type = null;
                var isZhongTai = ZhongTaiBI.IsZhongTai(sysLogChannel);
                if (isZhongTai && !string.IsNullOrWhiteSpace(req.vipno))
                {
                    type = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(sysLogChannel)
                    .ZhongTaiGetVipDetail(req.vipno);
                }

                // Same call shape as ZY, but the YD data call reads only table 0 of its result; no
                // gifts or order discounts are mapped.
                var dsResult = ObjectFactoryHelper<SaleOrderDI>
                    .GetInstrance(sysLogChannel)
                    .GetNewPromotionForYD(arritems,
                    arrqtys, req.branchno, req.vipno, isZhongTai, type?.type_no, type?.preferentialType, type?.discount);
                if (dsResult != null)
                {
                    // At least one table is enough here, unlike the exact three required by the ZY
                    // path.
                    if (dsResult.Tables?.Count > 0)
                    {
                        // spec_flag is always empty and the integral amounts are 0; the three
                        // promotion numbers and their amounts are copied per row. subtotal is
                        // rounded to two decimals through ToString("f2"): 1.234 × 2 = 2.468
                        // becomes 2.47.
                        var ItemList = dsResult?.Tables[0].AsEnumerable().Where(t => string.IsNullOrEmpty(t.Field<string>("ErrMsg"))).Select(t => new Item
                        {
                            item_no = t.Field<string>("ItemNo"),       //item_no 品号 
                            res_item_subno = t.Field<string>("ResItemSubNo"), //res_item_subno 被赠送商品条码
                            item_subno = t.Field<string>("ItemSubNo"), //item_subno 条码,
                            item_name = t.Field<string>("ItemName"),  //item_name 商品名称
                            unit_no = t.Field<string>("unit_no"),      //unit_no 单位,
                            item_size = t.Field<string>("item_size"),  //item_size 规格,
                            source_price = Convert.ToDecimal(t.Field<string>("BasePrice")),//source_price 源价格+
                            sale_price = Convert.ToDecimal(t.Field<string>("CurPrice")),//sale_price 销售价+
                            spec_flag = ""// spec_flag 特价标志——No：会员价(原价)，B：会员价(特价)，All：永久特价，Month：月特价，Week：周特价，Day：日特价，Zksp：特价促销，Hygg：货样规格，zdy：自定义活动，js：加三，ms：满三，jw加五，ms：满五
                    ,
                            res_item = Convert.ToDecimal(t.Field<string>("res_amount")) > 0 ? t.Field<string>("ItemSubNo") : "",      //res_item 是否属于赠品
                            sale_qty = Convert.ToDecimal(t.Field<string>("Qty")),      //sale_qty 
                            res = Convert.ToDecimal(t.Field<string>("res_amount")) > 0,      //res 是否属于赠品, true/false
                            item_clsno = t.Field<string>("ItemCls"),//a.item_clsno dep1_no,a.dep2_no,a.dep3_no,a.dep4_no,a.dep5_no,a.div_no,a.kind_no,a.cls_no,
                            Sourcesubtotal = Convert.ToDecimal(t.Field<string>("BasePrice")) * Convert.ToDecimal(t.Field<string>("Qty")),
                            subtotal = Convert.ToDecimal((Convert.ToDecimal(t.Field<string>("CurPrice")) * Convert.ToDecimal(t.Field<string>("Qty"))).ToString("f2")),
                            spec_jf = 0,
                            deduct_jf = 0,
                            fpromote_no = t.Field<string>("fpromote_no"),
                            fpromote2_no = t.Field<string>("fpromote2_no"),
                            fpromote3_no = t.Field<string>("fpromote3_no"),
                            ffav_amt = Convert.ToDecimal(t.Field<string>("ffav_amt")),
                            ffav2_amt = Convert.ToDecimal(t.Field<string>("ffav2_amt")),
                            ffav3_amt = Convert.ToDecimal(t.Field<string>("ffav3_amt"))
                        }).ToList();
                        // Rows with a non-empty ErrMsg become error entries and are kept out of
                        // the priced list.
                        var errMsgList = dsResult?.Tables[0].AsEnumerable().Where(t => !string.IsNullOrEmpty(t.Field<string>("ErrMsg"))).Select(t => new ErrorItemSubno()
                        {
                            ItemSubNo = t.Field<string>("ItemSubNo"),
                            Msg = t.Field<string>("ErrMsg")
                        }).ToList();

                        // Orders rows by request barcode as in the ZY path, without splitting gift
                        // rows first.
                        List<Item> sortitems = new List<Item>();
                        rows.ForEach(x =>
                        {
                            if (!sortitems.Exists(y => y.res_item_subno == x.item_subno))
                            {
                                sortitems.AddRange(ItemList.Where(t => t.res_item_subno == x.item_subno));
                            }
                        });

                        return CommonDealReturnModel.Success<PromotionModel>(rtnModel, new PromotionModel()
                        {
                            ItemList = sortitems,
                            ErrorItemList = errMsgList
                        });
                    }
                }

                // Reached when the DataSet is null or has no tables.
                return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", "数据结果集返回异常", null);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(sysLogChannel, ex);
                return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// Pro版促销活动接口处理方法-实现类
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public static ReturnModel<PromotionModel> GetNewPromotionForBLDPro(SysLogChannel sysLogChannel, ItemPriceReq2 req)
        {
            ReturnModel<PromotionModel> rtnModel = new ReturnModel<PromotionModel>() { Data = new PromotionModel() };
            try
            {
                #region 判断中台会员折扣
                // Member detail is fetched only in ZhongTai mode with a member number; otherwise
                // type stays null.
                SsPrGetVipDetailZT type = null;
                var isZhongTai = ZhongTaiBI.IsZhongTai(sysLogChannel);
                if (isZhongTai && !string.IsNullOrWhiteSpace(req.vipno))
                {
                    type = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(sysLogChannel)
                    .ZhongTaiGetVipDetail(req.vipno);
                }
                #endregion

                // All pricing for this path happens in ComputeItemDetailsPriceBLL; this method
                // only gathers member detail and logs around the call.
                var beg = new LordaTec.BLL.ComputeItemDetailsPriceBLL(sysLogChannel);
                // Logs the full request and member settings before pricing, so the input can be
                // matched with the result logged below.
                SysLogHelper.Info(sysLogChannel, "GetNewPromotionForBLDPro_begin", $"req: {JsonHelper.ToJsonStr(req)} isZhongTai={isZhongTai} cardtype={type?.type_no} preferentialType={type?.preferentialType} discount={type?.discount}");
                var objRes = beg.GetItemDetailsPrice(req, isZhongTai, type?.type_no, type?.preferentialType, Convert.ToDouble(type?.discount));

                SysLogHelper.Info(sysLogChannel, "GetNewPromotionForBLDPro_end", "result: " + JsonHelper.ToJsonStr(objRes));

                // The calculator's result is returned as success as it is, without checking its
                // content.
                return CommonDealReturnModel.Success(rtnModel, objRes);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(sysLogChannel, ex);
                return CommonDealReturnModel.Fail<PromotionModel>(rtnModel, "-9", ex.Message, null);
            }
        }

        /// <summary>
        /// Returns the text after the marker ",适用商品:", which is 6 characters long, so
        /// "满100减10,适用商品:A,B" yields "A,B". Null or blank input, a missing marker or a marker at
        /// index 0 yields "".
        /// </summary>
        private static string GetZyReduceApplyItemSubNos(string itemJson)
        {
            if (!string.IsNullOrWhiteSpace(itemJson))
            {
                var fh_index = itemJson.IndexOf(",适用商品:");
                if (fh_index > 0)
                {
                    return itemJson.Substring(fh_index + 6);
                }
            }
            return "";
        }
    }
}
