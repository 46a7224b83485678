namespace Selrolio.Model.Api
{
    /// <summary>
    /// 设置企业基本信息输出可视化实体
    /// </summary>
    public class SetCustBranchInfoRes
    {
        /// <summary>
        /// 是否设置成功
        /// </summary>
        public bool ResVal { get; set; }
        /// <summary>
        /// 企业Id
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 企业token
        /// </summary>
        public string Token { get; set; }
    }
}
