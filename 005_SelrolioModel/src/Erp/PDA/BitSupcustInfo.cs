namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 供应商客户表 pda_pr_get_supcust_info
    /// </summary>
    public class BitSupcustInfo
    {
        public string supcust_no { get; set; }

        public string region_no { get; set; }

        public string sup_name { get; set; }

        public string link_man { get; set; }

        public string sup_addr { get; set; }

        public string zip { get; set; }

        public string sup_tel { get; set; }

        public string sup_fax { get; set; }

        public string order_man { get; set; }
    }
}
