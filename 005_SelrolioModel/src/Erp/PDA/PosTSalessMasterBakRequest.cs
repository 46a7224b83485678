namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 零售销售单头临时表 pos_t_saless_master_bak
    /// </summary>
    public class PosTSalessMasterBakRequest
    {
        public string sheet_no { get; set; }

        public string branch_no { get; set; }

        public decimal? sale_amt { get; set; }

        public string vip_no { get; set; }

        public string cashier_no { get; set; }

        public string oper_date { get; set; }

        public string cash_no { get; set; }

        public string up_flag { get; set; }

        public string memo { get; set; }

        public string sale_way { get; set; }

        public string source_sheetno { get; set; }

        public string xq_branch_login_number { get; set; }

        public string oper_num { get; set; }

        public string item_sprice { get; set; }

        public string create_time { get; set; }

        public string open_id { get; set; }
    }
}
