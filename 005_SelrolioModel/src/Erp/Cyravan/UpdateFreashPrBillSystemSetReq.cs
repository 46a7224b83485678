namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 更新物流系统设置参数
    /// </summary>
    public class UpdateFreashPrBillSystemSetReq : BaseReq
    {
        /// <summary>系统变量</summary>
        public string SysVarId { get; set; }

        /// <summary>系统变量值</summary>
        public string SysVarValue { get; set; }
    }
}
