namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 门店分配管理业务请求
    /// </summary>
    public class BranchInfoAreaReq : BaseReq
    {
        /// <summary>门店区域编号</summary>
        public string BranchAreaNo { get; set; }

        /// <summary>门店区域名称</summary>
        public string BranchAreaName { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }

        /// <summary>门店编号Str</summary>
        public string Branchnos { get; set; }

        /// <summary>操作员</summary>
        public string Operid { get; set; }
    }
}
