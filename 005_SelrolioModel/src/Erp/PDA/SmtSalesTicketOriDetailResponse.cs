
/*
 * Detail line of a sales ticket; every member is virtual, so a subclass may override any of them.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售
    /// </summary>
    public class SmtSalesTicketOriDetailResponse
    {
        /// <summary>
        /// flow_id is a decimal here while old_flowId is a string, so matching a line to its
        /// original needs a conversion.
        /// </summary>
        public virtual decimal flow_id { get; set; }
        public virtual string sheet_no { get; set; }
        public virtual string item_no { get; set; }
        public virtual string item_subno { get; set; }
        public virtual string unit_no { get; set; }
        public virtual decimal unit_factor { get; set; }
        public virtual decimal original_price { get; set; }
        public virtual decimal original_qty { get; set; }
        public virtual decimal actual_price { get; set; }
        public virtual decimal actual_qty { get; set; }
        /// <summary>
        /// sub_amt is a stored value; nothing here computes it from actual_price and actual_qty.
        /// </summary>
        public virtual decimal sub_amt { get; set; }
        /// <summary>
        /// 原流水ID
        /// </summary>
        public virtual string old_flowId { get; set; }
        /// <summary>
        /// 销售数量 +退货数量
        /// </summary>
        public virtual decimal qty  { get; set; }
    }
}
