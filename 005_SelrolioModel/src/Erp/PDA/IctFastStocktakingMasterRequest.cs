namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 快速盘点单主表 ic_t_fast_stocktaking_master
    /// </summary>
    public class IctFastStocktakingMasterRequest
    {
        public string sheet_no { get; set; }

        public string branch_no { get; set; }

        public string oper_id { get; set; }

        public string oper_date { get; set; }

        public string approve_oper { get; set; }

        public string approve_date { get; set; }

        public string approve_flag { get; set; }

        public string memo { get; set; }

        public string up_flag { get; set; }
    }
}
