namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 离线库存表 pda_pr_get_offLine_stock
    /// </summary>
    public class BitItemStock
    {
        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string branch_no { get; set; }

        public string stock_qty { get; set; }
    }
}
