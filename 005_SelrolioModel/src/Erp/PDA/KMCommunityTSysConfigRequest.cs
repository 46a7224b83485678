namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 获取系统配置信息请求
    /// </summary>
    public class KMCommunityTSysConfigRequest
    {
        public int custid { get; set; }

        public string branchid { get; set; }

        public string id { get; set; }
    }
}
