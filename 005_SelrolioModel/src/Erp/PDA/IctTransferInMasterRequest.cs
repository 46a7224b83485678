namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 调拨入库单主表 ic_t_transfer_in_master
    /// </summary>
    public class IctTransferInMasterRequest
    {
        public string sheet_no { get; set; }

        public string voucher_no { get; set; }

        public string branch_no { get; set; }

        public string d_branch_no { get; set; }

        public string oper_id { get; set; }

        public string oper_date { get; set; }

        public string order_man { get; set; }

        public decimal total_amt { get; set; }

        public string approve_oper { get; set; }

        public string approve_date { get; set; }

        public string approve_flag { get; set; }

        public string memo { get; set; }

        public string up_flag { get; set; }
    }
}
