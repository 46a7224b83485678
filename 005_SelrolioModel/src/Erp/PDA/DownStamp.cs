namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 下载时间戳 pda_pr_get_down_stamp
    /// </summary>
    public class DownStamp
    {
        public string row_version { get; set; }
    }
}
