namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 供应商列表
    /// </summary>
    public class MaPrGetSupplierListResp
    {
        public string SupId { get; set; }

        public string SupName { get; set; }

        public string Linkman { get; set; }

        public string Tel { get; set; }

        public string Address { get; set; }

        public string RegionNo { get; set; }

        public string OrderMan { get; set; }

        public string SaleWay { get; set; }

        public string Status { get; set; }

        public string DeductAmt { get; set; }

        public string Memo { get; set; }
    }
}
