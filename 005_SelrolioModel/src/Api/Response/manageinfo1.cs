namespace Selrolio.Model.Api.Response
{
    /// <summary>
    /// 远程商家助手账号密码登录私有实体
    /// </summary>
    public class manageinfo1
    {
        /// <summary>
        /// 账号
        /// </summary>
        public string UserNo { get; set; }
        /// <summary>
        /// custid
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
    }
}
