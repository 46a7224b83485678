/*
 * Shapes the results of promotion pricing at two levels. PromotionResp groups SingleProductResp
 * rows, each holding GoodItem lines, together with package details and ErrorItem entries.
 * PromotionRespForApi holds PromotionRespItemForApi2 rows, whose prices are strings and which
 * carry the gift fields of a promotion. The rounding getters in this file round on every read and
 * never on write, so the backing fields keep full precision.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// Pairs an item sub number with the text of its error.
    /// </summary>
    public class ErrorItem
    {
        public string ItemSubNo { get; set; }

        public string Msg { get; set; }
    }

    /// <summary>
    /// SourcePrice and SalePrice are kept side by side with SpecFlag beside them; Amt is a plain
    /// property and is not computed from Qty and SalePrice, so whoever fills it must keep them
    /// consistent.
    /// </summary>
    public class GoodItem
    {
        public string ItemSubNo { get; set; }

        public string SpecFlag { get; set; }

        public decimal SourcePrice { get; set; }

        public decimal SalePrice { get; set; }

        public decimal Amt { get; set; }

        public decimal Qty { get; set; }
    }

    /// <summary>
    /// Adds no members; only the subtype tells fresh lines from general ones in a GoodItem list.
    /// </summary>
    public class FreshGoodItem : GoodItem
    {

    }

    public class GeneralGoodItem : GoodItem
    {

    }



    /// <summary>
    /// Vip pricing context as returned; vip_discount is a decimal and the flags are strings.
    /// </summary>
    public class PosTVipInfoResp
    {
        public string yh_flag { get; set; }
        public string SaleWay { get; set; }
        public decimal vip_discount { get; set; }
        public string card_type { get; set; }
    }

    /// <summary>
    /// TotalAmt and SourceTotalAmt are plain settable values with no rounding, unlike the API form.
    /// </summary>
    public class PromotionResp
    {
        public decimal TotalAmt { get; set; }

        /// <summary>
        /// Not initialized, so it is null until assigned, unlike the two lists below.
        /// </summary>
        public List<ErrorItem> ErrorItemList { get; set; }

        /// <summary>
        /// A public field rather than a property, created empty so rows can be added directly.
        /// </summary>
        public List<SingleProductResp> ItemList = new List<SingleProductResp>();

        public List<PromotionTaoCanResp> TaoCanDetailList { get; set; } = new List<PromotionTaoCanResp>();

        /// <summary>
        /// IsMJ, MJVoucherNo and MJDeductAmt belong together, but nothing here makes them agree, so
        /// set all three together.
        /// </summary>
        public bool IsMJ { get; set; }

        public string MJVoucherNo { get; set; }

        public decimal MJDeductAmt { get; set; }

        public decimal SourceTotalAmt { get; set; }
    }

    /// <summary>
    /// Every read rounds to two places with MidpointRounding.AwayFromZero, so 2.345 reads as 2.35
    /// and -2.345 as -2.35, where banker's rounding would give 2.34.
    /// </summary>
    public class PromotionRespForApi
    {
        private decimal _SourceAmt;
        private decimal _SaleAmt;
        public decimal SourceAmt {
            get { return Convert.ToDecimal(Math.Round(_SourceAmt, 2, MidpointRounding.AwayFromZero)); }
            set { _SourceAmt = value; }
        }

        public decimal SaleAmt
        {
            get { return Convert.ToDecimal(Math.Round(_SaleAmt, 2, MidpointRounding.AwayFromZero)); }
            set { _SaleAmt = value; }
        }

        /// <summary>
        /// Rounds the raw difference once instead of subtracting rounded values: with source 10.005
        /// and sale 5.004 it reads 5.00, while SourceAmt 10.01 minus SaleAmt 5.00 gives 5.01.
        /// </summary>
        public decimal ReduceAmt { get { return Convert.ToDecimal(Math.Round(_SourceAmt - _SaleAmt, 2, MidpointRounding.AwayFromZero)); } }

        /// <summary>
        /// 终止促销执行的的错误商品
        /// </summary>
        public List<ErrorItem> ErrorItemList { get; set; }

        /// <summary>
        /// Rows use the string-priced PromotionRespItemForApi2 shape, not PromotionRespItemForApi.
        /// </summary>
        public List<PromotionRespItemForApi2> ItemList { get; set; }
    }

    /// <summary>
    /// Each numeric getter rounds its backing field on read, Qty and the prices to two places and
    /// Amt to three, so an Amt of 1.2345 reads 1.235; setters store values unrounded.
    /// </summary>
    public class PromotionRespItemForApi
    {
        private decimal _Qty;
        private decimal _SourcePrice;
        private decimal _SalePrice;
        private decimal _Amt;
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemNo { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitNo { get; set; }

        /// <summary>
        /// 货号
        /// </summary>
        public string ItemSize { get; set; }

        public string ItemClsNo { get; set; }

        /// <summary>
        /// 特价标志
        /// </summary>
        public string SpecFlag { get; set; }

        public string SpecFlagId { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string ItemSubNo { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty { get { return Convert.ToDecimal(Math.Round(_Qty, 2, MidpointRounding.AwayFromZero)); } set { _Qty = value; } }

        /// <summary>
        /// 原价
        /// </summary>
        public decimal SourcePrice { get { return Convert.ToDecimal(Math.Round(_SourcePrice, 2, MidpointRounding.AwayFromZero)); }
            set { _SourcePrice = value; } }

        /// <summary>
        /// 零售价
        /// </summary>
        public decimal SalePrice { get { return Convert.ToDecimal(Math.Round(_SalePrice, 2, MidpointRounding.AwayFromZero)); }
            set { _SalePrice =  value; }}

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amt { get { return Convert.ToDecimal(Math.Round(_Amt, 3, MidpointRounding.AwayFromZero)); }
            set { _Amt = value; } }

        public bool IsPromotion { get; set; }

        /// <summary>
        /// A string here, while PromotionRespItemForApi2 holds deduct_rate as a decimal.
        /// </summary>
        public string DeductRate { get; set; }
    }

    /// <summary>
    /// Prices are strings here, so their formatting is left to whoever fills them; the region
    /// fields carry the gift and exchange details of a promotion.
    /// </summary>
    public class PromotionRespItemForApi2
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string item_subno { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit_no { get; set; }

        /// <summary>
        /// 货号
        /// </summary>
        private string _item_size;
        /// <summary>
        /// Returns an empty string when the stored value is the text null in any letter case, such
        /// as NULL; a real null or a blank value is returned as stored.
        /// </summary>
        public string item_size {
            get
            {
                // IsNullOrWhiteSpace runs first so ToLower is never called on a null value.
                if (!string.IsNullOrWhiteSpace(_item_size) && _item_size.ToLower() == "null")
                {
                    return "";
                }

                return _item_size;
            }
            set
            {
                _item_size = value;
            }
        }

        /// <summary>
        /// 原价
        /// </summary>
        public string source_price { get; set; }

        /// <summary>
        /// 零售价
        /// </summary>
        public string sale_price { get; set; }

        /// <summary>
        /// 特价标志
        /// </summary>
        public string spec_flag { get; set; }

        public string spec_flowid { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal deduct_rate { get; set; }

        #region 促销赠送
        /// <summary>
        /// 赠品编码
        /// </summary>
        public string res_item { get; set; }
        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal sale_qty { get; set; }

        /// <summary>
        /// (减扣)赠送订货金额
        /// </summary>
        public decimal res_amt { get; set; }

        /// <summary>
        /// (换购) 赠送订货数量
        /// </summary>
        public decimal res_qty { get; set; }

        /// <summary>
        /// 满赠换购提示最低金额
        /// </summary>
        public decimal min_saleprice { get; set; }  
        #endregion

        public string item_clsno { get; set; }

        public bool IsPromotion { get; set; }

        public bool res { get; set; }
    }

    /// <summary>
    /// One package in a result: VoucherNo identifies it, Count and Amt are plain values, and
    /// DetailList starts empty.
    /// </summary>
    public class PromotionTaoCanResp
    {
        public string VoucherNo { get; set; }
        public int Count { get; set; }
        public decimal Amt { get; set; }
        public List<PromotionTaoCanItem> DetailList { get; set; } = new List<PromotionTaoCanItem>();
    }

    public class PromotionTaoCanItem
    {
        public string ItemSubNo { get; set; }

        public decimal Count { get; set; }
    }

    /// <summary>
    /// 单品返回值
    /// </summary>
    public class SingleProductResp
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ItemNo { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string ItemSubNo { get; set; }

        /// <summary>
        /// 品名
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitNo { get; set; }

        /// <summary>
        /// 货号
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// JsonIgnore keeps this and the other marked members out of Json.NET output and input, so
        /// only the item identity and the totals are exchanged.
        /// </summary>
        [JsonIgnore]
        public decimal SourcePrice { get; set; }

        [JsonIgnore]
        public decimal SalePrice { get; set; }

        [JsonIgnore]
        public string SpecFlag { get; set; }

        [JsonIgnore]
        public string SpecFlagId { get; set; }

        [JsonIgnore]
        public string DeductRate { get; set; }

        /// <summary>
        /// 促销赠送商品
        /// </summary>
        [JsonIgnore]
        public string ResItem { get; set; }

        /// <summary>
        /// 赠送数量
        /// </summary>
        [JsonIgnore]
        public decimal ResQty { get; set; }

        /// <summary>
        /// (减扣)赠送订货金额
        /// </summary>
        [JsonIgnore]
        public decimal ResAmt { get; set; }

        /// <summary>
        /// 满赠换购提示最低金额
        /// </summary>
        [JsonIgnore]
        public decimal MinSalePrice { get; set; }

        public string ItemClsNo { get; set; }

        /// <summary>
        /// 特价总额
        /// </summary>
        public decimal SpecialTotalAmt { get; set; }

        /// <summary>
        /// 非特价总额
        /// </summary>
        public decimal NoSpecialTotalAmt { get; set; }

        /// <summary>
        /// 商品合计
        /// </summary>
        public decimal TotalAmt { get; set; }

        /// <summary>
        /// SourceAmt and TotalAmt are independent values; nothing here derives either one from
        /// GoodList.
        /// </summary>
        public decimal SourceAmt { get; set; }

        public bool IsFresh { get; set; }

        /// <summary>
        /// Starts empty, so lines can be added without a null check; it holds GoodItem or its fresh
        /// and general subtypes.
        /// </summary>
        public List<GoodItem> GoodList { get; set; } = new List<GoodItem>();
    }
}
