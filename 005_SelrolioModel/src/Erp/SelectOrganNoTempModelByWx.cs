namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 软件授权表加密数据
    /// </summary>
    public class SelectOrganNoTempModelByWx
    {
        public string Value { get; set; }
        public string EncryKey { get; set; }
        public int EncryIndex { get; set; }
    }
}
