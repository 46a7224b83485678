namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查看导出Excle参数
    /// </summary>
    public class RunErpProcedureForReportReq : BaseReq
    {
        /// <summary>存储过程名称</summary>
        public string ProName { get; set; }

        /// <summary>存储过程参数</summary>
        public string Parms { get; set; }
    }
}
