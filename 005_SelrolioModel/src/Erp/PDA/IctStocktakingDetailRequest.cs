namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 盘点单明细 ic_t_stocktaking_detail
    /// </summary>
    public class IctStocktakingDetailRequest
    {
        public string sheet_no { get; set; }

        public string item_no { get; set; }

        public string item_subno { get; set; }

        public string unit_no { get; set; }

        public decimal unit_factor { get; set; }

        public string check_date { get; set; }

        public decimal real_qty { get; set; }

        public string IsRecheck { get; set; }

        public decimal flow_id { get; set; }
    }
}
