namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 操作员下载请求
    /// </summary>
    public class SatOperatorRequest
    {
        public string row_version { get; set; }

        public string branch_no { get; set; }
    }
}
