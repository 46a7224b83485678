/*
 * Defines the combination promotion errors, all derived from CombinationPromotionException, with
 * the text in Msg and an item in ItemSubNo.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
    public class CombinationPromotionException : Exception
    {
        public CombinationPromotionException() { }
        /// <summary>
        /// Only this constructor also sends the text to Exception.Message.
        /// </summary>
        public CombinationPromotionException(string msg,string itemSubNo) : base(msg)
        {
            this.Msg = msg;
            this.ItemSubNo = itemSubNo;
        }
        public virtual string Msg { get; set; }

        public string ItemSubNo { get; set; }
    }

    public class RequestCommodityBarCodeDoesNotExistCorrespondingCommoditiesException : CombinationPromotionException
    {
        public override string Msg { get; set; } = "请求商品条码不存在对应商品";

        /// <summary>
        /// The passed msg replaces the default text, so passing null leaves Msg null; ItemSubNo is
        /// never set here and stays null.
        /// </summary>
        public RequestCommodityBarCodeDoesNotExistCorrespondingCommoditiesException(string msg)
        {
            this.Msg = msg; 
        }
    }

    public class ThereAreNoMatchingPromotionalRulesForAllGoodsException: CombinationPromotionException
    {
        public override string Msg { get; set; } = "所有商品没有匹配的促销规则";

        public ThereAreNoMatchingPromotionalRulesForAllGoodsException(string msg)
        {
            this.Msg = msg;
        }
    }
}
