namespace Selrolio.Model.Api.Response
{
    /// <summary>
    /// 登录人
    /// </summary>
    public class manageinfo
    {
        /// <summary>
        /// 登录人微信昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 登录人微信头像
        /// </summary>
        public string HeadImgUrl { get; set; }

        /// <summary>
        /// 登录人手机号
        /// </summary>
        public string Mobile { get; set; }
    }
}
