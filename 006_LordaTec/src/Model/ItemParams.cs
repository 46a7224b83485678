namespace LordaTec.Model
{
    /// <summary>
    /// 扫描条码解析
    /// </summary>
    public class ItemParams
    {
        public string itemsubno { get; set; }
        public decimal count { get; set; }
        public string DecodeType { get; set; }
        public string Barcode { get; set; }
    }
}
