namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询报表集条件请求
    /// </summary>
    public class MaPrReportGroupConditionReq : BaseReq
    {
        /// <summary>报表集名称</summary>
        public string ReportGroupName { get; set; }

        /// <summary>报表名称</summary>
        public string ReportName { get; set; }
    }
}
