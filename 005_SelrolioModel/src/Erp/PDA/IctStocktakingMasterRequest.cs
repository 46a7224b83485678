namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 盘点单主表 ic_t_stocktaking_master
    /// </summary>
    public class IctStocktakingMasterRequest
    {
        public string sheet_no { get; set; }

        public string check_no { get; set; }

        public string branch_no { get; set; }

        public string dept_no { get; set; }

        public string oper_id { get; set; }

        public string oper_date { get; set; }

        public string approve_oper { get; set; }

        public string approve_date { get; set; }

        public string memo { get; set; }

        public string up_flag { get; set; }
    }
}
