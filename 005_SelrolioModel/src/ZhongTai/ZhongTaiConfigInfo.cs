namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台商户编号和密钥配置
    /// </summary>
    public class ZhongTaiConfigInfo
    {
        public string key { get; set; }
        public string mid { get; set; }
    }
}
