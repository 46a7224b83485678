using System.Collections.Generic;

namespace Selrolio.Model.Api.Response
{
    /// <summary>
    /// 返回商家内采集客户端账户授权信息
    /// </summary>
    public class AccountGrantCustMobileRes
    {
        /// <summary>
        /// Defaults are set here so a freshly built response can be used without further setup.
        /// </summary>
        public AccountGrantCustMobileRes()
        {
            // An unassigned GrantType reads "0" rather than null. Each item in the list carries
            // its own GrantType, set separately.
            GrantType = "0";
            // The list starts empty so callers can add to it or enumerate it at once, and an empty
            // list means no grants. The setter can still replace it with null.
            AccountGrantList = new List<AccountGrantCustMobile>();
        }
        /// <summary>
        /// 授权列表
        /// </summary>
        public List<AccountGrantCustMobile> AccountGrantList { get; set; }
        /// <summary>
        /// 默认授权类型
        /// </summary>
        public string GrantType { get; set; }
    }

    /// <summary>
    /// 授权实体
    /// </summary>
    public class AccountGrantCustMobile
    {
        /// <summary>
        /// 店小二包账户ID
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// 包账户的手机号码
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        public string GrantType { get; set; }
        /// <summary>
        /// 企业ID
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 账户状态
        /// </summary>
        public string Status { get; set; }
    }
}
