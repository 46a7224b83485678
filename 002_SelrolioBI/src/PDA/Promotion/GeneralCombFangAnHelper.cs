/*
 * Builds the general (non-fresh) part of a combination promotion response. The requests are
 * filtered and merged by CombinationReqHelper. Each remaining item is priced through
 * PromotionEntry, and its line is appended to the shared PromotionResp. Failures are handled per
 * item, so one bad item does not stop the rest.
 */
using System;
using System.Collections.Generic;
using Selrolio.Model.Erp.PDA;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.PDA.Promotion
{
    public class GeneralCombFangAnHelper
    {
        public static void GetGeneralItemFangAn(
            SysLogChannel sysLogChannel,
            List<CombinationReq4> req,
            PromotionResp singleProductPromotionFangAn)
        {
            foreach (var item in CombinationReqHelper.GetGeneratal2ReqList(sysLogChannel, req))
            {
                // Each item is handled independently; the response is mutated in place and nothing
                // is returned.
                GetFangAn(sysLogChannel, singleProductPromotionFangAn, item);
            }
        }

        static void GetFangAn(
            SysLogChannel sysLogChannel,
            PromotionResp singleProductPromotionFangAn,
            CombinationReq4 item)
        {
            // On success the line is added and its TotalAmt is added to the response total. An
            // item that fails contributes neither.
            try
            {
                SingleProductResp respToCombPromotionItem = GetProductResp(sysLogChannel, item);
                singleProductPromotionFangAn.ItemList.Add(respToCombPromotionItem);
                singleProductPromotionFangAn.TotalAmt += respToCombPromotionItem.TotalAmt;
            }
            catch (CommodityPriceException cpe)
            {
                // A price exception is reported back to the caller through ErrorItemList as well
                // as being logged.
                var errorItem = new ErrorItem();
                errorItem.ItemSubNo = cpe.ItemSubNo;
                errorItem.Msg = cpe.Msg;
                singleProductPromotionFangAn.ErrorItemList.Add(errorItem);
                SysLogHelper.Error(sysLogChannel, "PDA:SalepromotionMain GetSingleFreshProductResp:", cpe.Message, "");
            }
            catch (Exception ex)
            {
                // Any other failure is only logged, so the item disappears from the response
                // without an error entry.
                SysLogHelper.Error(sysLogChannel, "PDA:SalepromotionMain GetSingleFreshProductResp:", ex.Message, "");
            }
        }

        public static SingleProductResp GetProductResp(SysLogChannel sysLogChannel, CombinationReq4 item)
        {
            return PromotionEntry.GetSingleGeneralCombProductResp(sysLogChannel, item);
        }
    }
}
