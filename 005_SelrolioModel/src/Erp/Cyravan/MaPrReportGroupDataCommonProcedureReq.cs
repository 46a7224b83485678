namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// ERP报表数据结果集（数据库方式,需要有建立视图的权限）请求
    /// </summary>
    public class MaPrReportGroupDataCommonProcedureReq : BaseReq
    {
        /// <summary>配置表RPTRULE10CONFIG（proName）</summary>
        public string ProName { get; set; }

        /// <summary>配置表RPTRULE10CONFIG参数（parms）</summary>
        public string Parms { get; set; }
    }
}
