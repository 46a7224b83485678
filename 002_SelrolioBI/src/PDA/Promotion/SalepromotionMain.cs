/*
 * Prices a sale order for the PDA and turns the result into an API response.
 * GetPromotionRespForApi calls GetPromotionResp, which runs a combination (package) calculation
 * and an activity-scheme calculation on the same request and keeps whichever result has the lowest
 * positive total. GetPrice then applies the larger of two full-reduction discounts to that chosen
 * result in place. The API method then flattens package details and goods lines into
 * PromotionRespItemForApi2 rows. Failures in the combination step are only logged, while the
 * scheme step's error list is thrown when neither path gives a positive total.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>
    /// Holds only static methods; each method gets its own SaleOrderDI through ObjectFactoryHelper
    /// rather than sharing state.
    /// </summary>
    class SalePromotionMain
    {
        /// <summary>
        /// 活动计算接口
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="reqSource"></param>
        /// <returns></returns>
        public static PromotionRespForApi GetPromotionRespForApi(SysLogChannel sysLogChannel, List<CombinationReq> reqSource)
        {
            // The list must not be empty: branch and member numbers come from the first entry only
            // and are reused for every package row built below.
            var branchno = reqSource.FirstOrDefault().branchno;
            var vipno = reqSource.FirstOrDefault().vipno;
            var obj = new PromotionRespForApi()
            {
                ItemList = new List<PromotionRespItemForApi2>(),
                ErrorItemList = new List<ErrorItem>()
            };

            // Used here only to load the package price rows for each package voucher.
            var di = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.DI.PDA.SaleOrderDI>.GetInstrance(sysLogChannel);
            // Returns the cheapest result with any full reduction already subtracted from
            // TotalAmt, so SaleAmt below is the post-reduction amount.
            var picObj = SalePromotionMain.GetPromotionResp(sysLogChannel, reqSource);

            obj.ErrorItemList = picObj.ErrorItemList;
            obj.SourceAmt = picObj.SourceTotalAmt;
            obj.SaleAmt = picObj.TotalAmt;

            #region 处理套餐返回

            if (picObj.TaoCanDetailList != null && picObj.TaoCanDetailList.Count() > 0)
            {
                foreach (var item in picObj.TaoCanDetailList)
                {
                    // Holds the package price rows for this voucher; each package detail is
                    // matched to one of them by sub-number.
                    var tcDetail = di.GetListByVoucherNo(item.VoucherNo);
                    if (item.DetailList != null && item.DetailList.Count > 0)
                    {
                        foreach (var taoCanItem in item.DetailList)
                        {
                            // A matching row is required, because its new_saleprice becomes both
                            // the sale price and the minimum price of the row.
                            var spObj = tcDetail.Where(r => r.item_subno == taoCanItem.ItemSubNo).FirstOrDefault();

                            // Builds the catalogue view of the item to fill name, class, size,
                            // unit and original price; its Count is the package count, while
                            // sale_qty below uses the detail's own count.
                            var goodNewObj = AbsMerchandise.Create(sysLogChannel, new BasePromotionReqItem()
                            {
                                BranchNo = branchno,
                                ItemSubNo = taoCanItem.ItemSubNo,
                                VipNo = vipno,
                                Count = item.Count
                            });

                            var model = new PromotionRespItemForApi2();
                            // A null or blank deduct rate becomes 0; any other text must parse as
                            // a decimal.
                            model.deduct_rate = decimal.Parse(string.IsNullOrWhiteSpace(goodNewObj.DeductRate) ? "0" : goodNewObj.DeductRate);
                            model.item_clsno = goodNewObj.ItemClsNo;
                            model.item_name = goodNewObj.ItemName;//商品名称
                            model.item_no = goodNewObj.ItemNo;
                            model.item_size = goodNewObj.ItemSize;
                            model.item_subno = goodNewObj.ItemSubNo;//单品码
                            model.min_saleprice = spObj.new_saleprice;//最低售价sp

                            model.sale_price = spObj.new_saleprice.ToString();//售价
                            model.sale_qty = taoCanItem.Count;//数量
                            model.source_price = goodNewObj.SourcePrice.ToString();//原价
                            // Package rows always carry the flag "AG" and are marked as
                            // promotional.
                            model.spec_flag = "AG";//促活码
                            model.spec_flowid = goodNewObj.SpecFlagId;//活动标签_套餐对应的是pos_tspec_pricenew.voucher_no 
                            model.unit_no = goodNewObj.UnitNo;//单位
                            model.IsPromotion = true;
                            obj.ItemList.Add(model);

                        }
                    }
                }
            }


            #endregion

            #region 处理普通商品返回
            if (picObj.ItemList != null && picObj.ItemList.Count > 0)
            {
                foreach (var item in picObj.ItemList)
                {
                    #region 不是普通称重商品
                    // Goods that are not weighed. Each goods entry becomes a row, or its quantity
                    // is added to an earlier row.
                    if (item.GoodList != null && item.GoodList.Count > 0 && item.IsFresh == false)
                    {
                        foreach (var goodItem in item.GoodList)
                        {

                            var model = new PromotionRespItemForApi2();
                            // Only null is replaced by "0" here, so an empty rate string reaches
                            // decimal.Parse as it is.
                            model.deduct_rate = decimal.Parse(item.DeductRate ?? "0");
                            model.item_clsno = item.ItemClsNo;
                            model.item_name = item.ItemName;//商品名称
                            model.item_no = item.ItemNo;
                            model.item_size = item.ItemSize;
                            model.item_subno = goodItem.ItemSubNo;//单品码


                            // The minimum price keeps the unrounded value, while sale_price is
                            // rounded to 2 places away from zero, e.g. 3.145 gives "3.15".
                            model.min_saleprice = goodItem.SalePrice;//最低售价sp
                            model.sale_price = Math.Round(goodItem.SalePrice, 2, MidpointRounding.AwayFromZero).ToString();//售价
                            model.sale_qty = goodItem.Qty;//数量
                            model.source_price = goodItem.SourcePrice.ToString();//原价
                            model.spec_flag = goodItem.SpecFlag;//促活码
                            model.spec_flowid = item.SpecFlagId;//活动标签_套餐对应的是pos_tspec_pricenew.voucher_no 
                            model.unit_no = item.UnitNo;//单位

                            // A row counts as promotional only when the goods entry has a
                            // non-blank promotion flag.
                            if (!string.IsNullOrWhiteSpace(goodItem.SpecFlag))
                            {
                                model.IsPromotion = true;
                            }

                            // Rows with the same sub-number and flag and res false are merged,
                            // e.g. quantities 2 and 3 give one row of 5 that keeps the first row's
                            // prices; weighed rows have res true and are never merged into.
                            if (obj.ItemList.Exists(r => r.item_subno == model.item_subno && r.spec_flag == model.spec_flag && r.res == false))
                            {
                                var existItem = obj.ItemList.Where(r => r.item_subno == model.item_subno && r.spec_flag == model.spec_flag && r.res == false).FirstOrDefault();

                                existItem.sale_qty = existItem.sale_qty + model.sale_qty;
                            }
                            else
                            {
                                obj.ItemList.Add(model);
                            }
                        }
                    }
                    #endregion

                    #region 该商品标识普通称重商品(本身未参与活动，只是打7，2的码)
                    // Weighed goods (codes starting 7 or 2) are always added as separate rows with
                    // res set, with quantities rounded to 3 places, e.g. 0.12345 gives 0.123.
                    if (item.GoodList != null && item.GoodList.Count > 0 && item.IsFresh == true)
                    {
                        foreach (var goodItem in item.GoodList)
                        {
                            var model = new PromotionRespItemForApi2();
                            model.deduct_rate = decimal.Parse(item.DeductRate ?? "0");
                            model.item_clsno = item.ItemClsNo;
                            model.item_name = item.ItemName;//商品名称
                            model.item_no = item.ItemNo;
                            model.item_size = item.ItemSize;
                            model.item_subno = goodItem.ItemSubNo;//单品码


                            model.min_saleprice = goodItem.SalePrice;//最低售价sp


                            model.sale_price = Math.Round(goodItem.SalePrice, 2, MidpointRounding.AwayFromZero).ToString();//售价


                            model.sale_qty = Math.Round(goodItem.Qty, 3, MidpointRounding.AwayFromZero);//数量
                            model.source_price = goodItem.SourcePrice.ToString();//原价
                            model.spec_flag = goodItem.SpecFlag;//促活码
                            model.spec_flowid = item.SpecFlagId;//活动标签_套餐对应的是pos_tspec_pricenew.voucher_no 
                            model.unit_no = item.UnitNo;//单位
                            // res_item, res_amt and res_qty carry the weighed line's own item,
                            // amount and quantity alongside the display fields.
                            model.res_item = item.ResItem;
                            model.res_amt = goodItem.Amt;
                            model.res_qty = Math.Round(goodItem.Qty, 3, MidpointRounding.AwayFromZero);
                            model.res = true;
                            if (!string.IsNullOrWhiteSpace(goodItem.SpecFlag))
                            {
                                model.IsPromotion = true;
                            }

                            obj.ItemList.Add(model);
                        }
                    }
                    #endregion
                }
            }
            #endregion

            return obj;
        }

        /// <summary>
        /// 活动计算接口
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public static PromotionResp GetPromotionResp(SysLogChannel sysLogChannel, List<CombinationReq> req)
        {
            // Collects the candidate results; only those with a positive total are added.
            var promotionList = new List<PromotionResp>();

            // Any exception from the combination calculation is logged and dropped, so the scheme
            // calculation below still runs.
            try
            {
                //组合活动
                var cobObj = new CombinationPromotion()
                {
                    _sysLogChannel = sysLogChannel,
                    _saleOrderDI = ObjectFactoryHelper<Selrolio.DI.PDA.SaleOrderDI>.GetInstrance(sysLogChannel),
                };
                var picObj = cobObj.GetPrice(req);
                if (picObj != null && picObj.TotalAmt > 0)
                {
                    promotionList.Add(picObj);
                }
            }
            catch (Model.Erp.PDA.CommodityPriceException ex)
            {

                SysLogHelper.Error(sysLogChannel, "PDA:SalepromotionMain", ex.Message + ex.StackTrace, "");

            }
            catch (Model.Erp.PDA.CombinationPromotionException ex)
            {

                SysLogHelper.Error(sysLogChannel, "PDA:SalepromotionMain ", ex.Message + ex.StackTrace, "");

            }
            catch (Exception ex)
            {

                SysLogHelper.Error(sysLogChannel, "PDA:SalepromotionMain", ex.Message + ex.StackTrace, "");
            }

            //活动
            var allObj = new PromotionResp()
            {
                ItemList = new List<SingleProductResp>(),
                ErrorItemList = new List<ErrorItem>()
            };
            // The scheme helper fills allObj's item and error lists in place; the totals are then
            // summed from its lines.
            var fangAnHelper = AbsFangAnHelper.CreateFangAn(sysLogChannel);
            fangAnHelper.GetAllFangAn(req, allObj);
            allObj.SourceTotalAmt = allObj.ItemList.Sum(r => r.SourceAmt);
            allObj.TotalAmt = allObj.ItemList.Sum(r => r.TotalAmt);
            if (allObj != null && allObj.TotalAmt > 0)
            {
                promotionList.Add(allObj);
            }
            // Throws only when neither path gave a positive total and the scheme reported errors.
            // Entries are joined with no separator, e.g. "A1,msgB2,msg2".
            if (promotionList.Count == 0 && allObj.ErrorItemList != null && allObj.ErrorItemList.Count > 0)
            {
                var stringErrorInfo = new StringBuilder();
                foreach (var item in allObj.ErrorItemList)
                {
                    stringErrorInfo.Append(item.ItemSubNo + "," + item.Msg);
                }
                throw new Exception(stringErrorInfo.ToString());
            }
            // Picks the lowest total; on a tie the combination result wins because it was added
            // first. With no candidates and no errors, First throws InvalidOperationException.
            var min = promotionList.First(r => r.TotalAmt == promotionList.Min(s => s.TotalAmt));

            var BranchNo = "";
            if (req != null && req.Count > 0)
            {
                BranchNo = req.First().branchno;
            }
            // Changes min in place: it may set the full-reduction voucher and lower TotalAmt.
            GetPrice(sysLogChannel, min, BranchNo);

            return min;
        }

        /// <summary>
        /// 满减计算
        /// </summary>
        /// <param name="sysLogChannel"></param>
        /// <param name="req"></param>
        /// <param name="BranchNo"></param>
        public static void GetPrice(SysLogChannel sysLogChannel, PromotionResp req, string BranchNo)
        {
            try
            {
                var di = Selrolio.Lib.Helper.ObjectFactoryHelper<Selrolio.DI.PDA.SaleOrderDI>.GetInstrance(sysLogChannel);
                var list = new Dictionary<string, decimal>();
                // This is the total after promotion, used for the reduction that applies to the
                // whole order.
                var payTotalAmt = req.TotalAmt;
                if (payTotalAmt > 0)
                {
                    // Queries the whole-order full reduction for this amount and branch; a
                    // positive deduction is kept under its voucher number.
                    var obj = di.GetMJSpeacil(decimal.Parse((payTotalAmt).ToString() ?? "0"), BranchNo);
                    if (obj != null && obj.Deduct_amt > 0)
                    {
                        list.Add(obj.voucher_no, obj.Deduct_amt);
                    }
                }
                // Sums Amt of goods entries with a blank promotion flag on every line, i.e. the
                // amount not already in a promotion.
                decimal? notSpecTotalMoney = 0;

                foreach (var item in req.ItemList)
                {
                    notSpecTotalMoney = notSpecTotalMoney + item.GoodList.Where(r => string.IsNullOrWhiteSpace(r.SpecFlag)).Sum(s => s.Amt);
                }

                if (notSpecTotalMoney > 0)
                {
                    // A second reduction is looked up for the non-promotional amount only.
                    var obj2 = di.GetMJNoSpeacil(decimal.Parse(notSpecTotalMoney?.ToString() ?? "0"), BranchNo);
                    if (obj2 != null && obj2.Deduct_amt > 0)
                    {
                        // If both lookups return the same voucher number, Add throws, and the
                        // catch below logs and rethrows.
                        list.Add(obj2.voucher_no, obj2.Deduct_amt);
                    }
                }

                if (list.Count > 0)
                {
                    // Only the larger deduction is applied, e.g. 10 and 15 with a total of 120
                    // gives 105; on a tie the whole-order voucher wins because it was inserted
                    // first.
                    var maxDeduct = list.First(r => r.Value == list.Max(s => s.Value));

                    req.MJVoucherNo = maxDeduct.Key;
                    req.IsMJ = true;
                    req.MJDeductAmt = maxDeduct.Value;
                    req.TotalAmt = req.TotalAmt - req.MJDeductAmt;
                }
            }
            catch (Exception ex)
            {

                SysLogHelper.Error(sysLogChannel, "PDA:SingleFullPriceReductionPromotion GetPrice:", "GetPrice,  result:" + ex.Message + "," + ex.StackTrace, "");

                // Unlike the combination step, failures here reach the caller after logging.
                throw ex;
            }
        }
    }
}
