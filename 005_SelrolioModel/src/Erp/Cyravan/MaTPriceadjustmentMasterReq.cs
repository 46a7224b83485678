namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调价单主表信息
    /// </summary>
    public class MaTPriceadjustmentMasterReq
    {
        public string Branch { get; set; }
        public string ExecuteDate { get; set; }
        public string Memo { get; set; }
        public string OperDate { get; set; }
        public string OperId { get; set; }
        public string SheetNo { get; set; }
        public string UpFlag { get; set; }
    }
}
