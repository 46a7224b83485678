namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台门店营业员
    /// </summary>
    public class storeClerkResp
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
