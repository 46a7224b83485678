/*
 * Defines the errors raised when a scanned item cannot be sold, all derived from
 * CommodityPriceException, which carries the text in Msg and the item in ItemSubNo. Each subclass
 * fixes its own Chinese text by overriding Msg with an initializer, and its constructor takes only
 * the item sub number. Those constructors chain to the parameterless base constructor, so
 * Exception.Message keeps the framework default and handlers should read Msg. Only the
 * two-argument base constructor also passes the text to Exception.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
    public class CannotSellInCurrentBranchException : CommodityPriceException
    {
        /// <summary>
        /// The initializer runs before the constructor body, so Msg already holds this text when
        /// ItemSubNo is assigned.
        /// </summary>
        public override string Msg { get; set; } = "当前商品在此门店不经营,不能销售";
        public CannotSellInCurrentBranchException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class CannotSellInCurrentLifecycle0Exception: CommodityPriceException
    {
        public override string Msg { get; set; } = "扫描到的条码,生命周期未审核,不能销售";
        public CannotSellInCurrentLifecycle0Exception(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class CannotSellInCurrentLifecycle1Exception : CommodityPriceException
    {
        public override string Msg { get; set; } = "扫描到的条码生命周期建档,不能销售";
        public CannotSellInCurrentLifecycle1Exception(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class CannotSellInCurrentLifecycle7Exception : CommodityPriceException
    {
        public override string Msg { get; set; } = "扫描到的条码生命周期已停用,不能销售";
        public CannotSellInCurrentLifecycle7Exception(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class CannotSellInPosException : CommodityPriceException
    {
        public override string Msg { get; set; } = "该商品不允许前台销售";
        public CannotSellInPosException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    /// <summary>
    /// Catching this type handles every pricing refusal in this file; catch the subclasses to tell
    /// the reasons apart.
    /// </summary>
    public class CommodityPriceException : Exception
    {
        public CommodityPriceException() { }
        /// <summary>
        /// Sets both Exception.Message and Msg to the same text; the parameterless constructor
        /// leaves Message at its default.
        /// </summary>
        public CommodityPriceException(string msg, string itemSubNo) : base(msg)
        {
            this.Msg = msg;
            this.ItemSubNo = itemSubNo;
        }
        /// <summary>
        /// Virtual so each subclass can supply its own default text; the setter stays public, so a
        /// caller may replace the text after construction.
        /// </summary>
        public virtual string Msg { get; set; }

        public string ItemSubNo { get; set; }
    }

    public class ItemDoesNotExitException : CommodityPriceException
    {
        public override string Msg { get; set; } = "当前商品不存在";
        public ItemDoesNotExitException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class MultipleSameItemException : CommodityPriceException
    {
        public override string Msg { get; set; } = "扫描到的条码不能唯一识别到一个商品";
        public MultipleSameItemException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class NonSaleCommodityCannotSellException : CommodityPriceException
    {
        public override string Msg { get; set; } = "非销赠品,不能销售!";
        public NonSaleCommodityCannotSellException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class RegardlessOfPriceItemException : CommodityPriceException
    {
        public override string Msg { get; set; } = "扫描到的条码,为不管价商品,不能销售!";
        public RegardlessOfPriceItemException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class RegardlessOfWeightItemException : CommodityPriceException
    {
        public override string Msg { get; set; } = "不管重商品,不能销售";
        public RegardlessOfWeightItemException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class SalePriceIslowerThanPurchasePriceCannotSellException : CommodityPriceException
    {
        public override string Msg { get; set; } = "售价低于进价,不能销售";
        public SalePriceIslowerThanPurchasePriceCannotSellException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
    public class WrongFreshCodeException : CommodityPriceException
    {
        public override string Msg { get; set; } = "错误的生鲜码，不能识别";
        public WrongFreshCodeException(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }
}
