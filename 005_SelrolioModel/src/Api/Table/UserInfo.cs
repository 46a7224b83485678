/*
 * Represents one operator account: login number, password, tenant, status, grant type, WeChat
 * identifiers and usage dates. The wrapped properties and the three auto-properties at the end
 * store values exactly as given. This class does no hashing, validation or conversion of any of
 * them.
 */
using System;

namespace Selrolio.Model.Api.Table
{
    /// <summary>
    /// 操作员表
    /// </summary>
    public class userinfo
    {
        #region Model
        private int _userid;
        private string _userno;
        private string _username;
        /// <summary>
        /// The password is held in whatever form the caller assigns, and this class neither
        /// transforms nor compares it.
        /// </summary>
        private string _password;
        /// <summary>
        /// An int that reads 0 until it is assigned.
        /// </summary>
        private int _custid;
        private string _title;
        /// <summary>
        /// Status and GrantType are strings even though their documented codes are numbers, so a
        /// check must compare against text such as "1" and not the int 1.
        /// </summary>
        private string _status;
        private string _granttype;
        /// <summary>
        /// CreateDate and LastUseDate read DateTime.MinValue when unset, and nothing here updates
        /// LastUseDate automatically.
        /// </summary>
        private DateTime _createdate;
        private DateTime _lastusedate;
        private string _memo;
        /// <summary>
        /// OpenId and AppId are independent strings, and the class does not link one to the other.
        /// </summary>
        private string _openid;
        private string _appid;
        /// <summary>
        /// 用户编号
        /// </summary>
        public int UserId
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// 用户账号(手机号)
        /// </summary>
        public string UserNo
        {
            set { _userno = value; }
            get { return _userno; }
        }
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string UserName
        {
            set { _username = value; }
            get { return _username; }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            set { _password = value; }
            get { return _password; }
        }
        /// <summary>
        /// 租户ID
        /// </summary>
        public int CustId
        {
            set { _custid = value; }
            get { return _custid; }
        }
        /// <summary>
        /// 职务
        /// </summary>
        public string Title
        {
            set { _title = value; }
            get { return _title; }
        }
        /// <summary>
        /// 用户状态(1可用，2停用，3禁用)
        /// </summary>
        public string Status
        {
            set { _status = value; }
            get { return _status; }
        }
        /// <summary>
        /// 授权类型(0店小二授权账户、1商家授权账户、2门店账户、3微信用户)
        /// </summary>
        public string GrantType
        {
            set { _granttype = value; }
            get { return _granttype; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateDate
        {
            set { _createdate = value; }
            get { return _createdate; }
        }
        /// <summary>
        /// 使用时间
        /// </summary>
        public DateTime LastUseDate
        {
            set { _lastusedate = value; }
            get { return _lastusedate; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            set { _memo = value; }
            get { return _memo; }
        }
        /// <summary>
        /// 微信openid
        /// </summary>
        public string OpenId
        {
            set { _openid = value; }
            get { return _openid; }
        }
        /// <summary>
        /// 公众号openid
        /// </summary>
        public string AppId
        {
            set { _appid = value; }
            get { return _appid; }
        }

        /// <summary>
        /// 账户主体有效截止日期
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 客户头像路径
        /// </summary>
        public string HeadImgUrl { get; set; }
        /// <summary>
        /// 客户自定义昵称
        /// </summary>
        public string NickName { get; set; }
        #endregion Model
    }
}
