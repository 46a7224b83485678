namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 采购账款对账主表
    /// </summary>
    public class ma_t_check_supsheet_master
    {
        public string BalanceAmount { get; set; }
        public string BranchId { get; set; }
        public string Memo { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
        public string SheetAmount { get; set; }
        public string Sheetno { get; set; }
        public string SupNo { get; set; }
        public string SupSheetAmount { get; set; }
        public string UpFlag { get; set; }
        public string VoucherNo { get; set; }
    }
}
