namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 客户信息 pda_pr_get_client_info
    /// </summary>
    public class BitClientInfo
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

        public string pifa_priceclass { get; set; }
    }
}
