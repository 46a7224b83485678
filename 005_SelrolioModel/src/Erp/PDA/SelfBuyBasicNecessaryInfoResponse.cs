/*
 * Basic settings one branch needs for self-service buying: the branch number and name, a numeric
 * customer id, a logo, and string ids such as MchId and PosId.
 */
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 自助购基础信息
    /// </summary>
    public class SelfBuyBasicNecessaryInfoResponse
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// (int) 客户ID
        /// </summary>
        public int CustId { get; set; }
        public string ProductCodeForPDA { get; set; }
        public string MchId { get; set; }
        public string PosId { get; set; }
        public string BranchName { get; set; }
        public string CustLogo { get; set; }
        public string productIdExt { get; set; }
    }
}
