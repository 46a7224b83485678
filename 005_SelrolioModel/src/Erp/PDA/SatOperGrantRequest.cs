namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 操作员权限下载请求
    /// </summary>
    public class SatOperGrantRequest
    {
        public string branch_no { get; set; }

        public string sig { get; set; }
    }
}
