namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查看执行批量下单参数
    /// </summary>
    public class RunErpProcedureCommonFuncReq : BaseReq
    {
        /// <summary>存储过程名称</summary>
        public string ProName { get; set; }

        /// <summary>存储过程参数</summary>
        public string Parms { get; set; }

        /// <summary>执行时间长标识</summary>
        public string IsExecLongTime { get; set; } = "0";
    }
}
