using System.Collections.Generic;

namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销计算结果
    /// </summary>
    public class PromotionModel
    {
        public decimal SourceAmt { get; set; }
        public decimal SaleAmt { get; set; }
        public decimal ReduceAmt { get; set; }
        public List<Item> ItemList { get; set; }
        public List<ErrorItemSubno> ErrorItemList { get; set; }
        public reducecash ReduceCashInfo { get; set; }
        public List<Item> GiftItems { get; set; }
    }
}
