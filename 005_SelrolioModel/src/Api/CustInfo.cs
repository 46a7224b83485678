/*
 * Holds one tenant record as a plain data carrier and is paired with BranchInfo inside
 * CustBranchInfo. Each property either wraps one of the private fields below or is an
 * auto-property, and none validates or transforms its value. Members that were never assigned read
 * as type defaults: null strings, 0 for the int members and DateTime.MinValue for CreateDate.
 */
using System;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 企业信息字段库表
    /// </summary>
    public class CustInfo
    {
        #region Model
        /// <summary>
        /// Backing fields for the wrapped properties. IsSync, OrganStatus, OrganName, GroupSerialNo
        /// and HasLogUploadRight are auto-properties and have no field here.
        /// </summary>
        private int _custid;
        private string _custname;
        private string _productid;
        private string _token;
        private string _custaddress;
        private string _contact;
        private string _contactphone;
        private string _organno;
        private DateTime _createdate;
        private string _status;
        private string _memo;
        /// <summary>
        /// AppID, AppSecret and EncodingAESKey are held as plain strings, and this class applies no
        /// masking or encoding of its own.
        /// </summary>
        private string _appid;
        private string _appsecret;
        private string _encodingaeskey;
        /// <summary>
        /// ProductIdExt is independent of ProductId; the class does not combine them or fall back
        /// from one to the other.
        /// </summary>
        private string _productidExt;

        /// <summary>
        /// 企业ID
        /// </summary>
        public int CustId
        {
            set { _custid = value; }
            get { return _custid; }
        }
        /// <summary>
        /// 企业名称
        /// </summary>
        public string CustName
        {
            set { _custname = value; }
            get { return _custname; }
        }
        /// <summary>
        /// 产品ID
        /// </summary>
        public string ProductId
        {
            set { _productid = value; }
            get { return _productid; }
        }
        /// <summary>
        /// token
        /// </summary>
        public string Token
        {
            set { _token = value; }
            get { return _token; }
        }
        /// <summary>
        /// 详细地址
        /// </summary>
        public string CustAddress
        {
            set { _custaddress = value; }
            get { return _custaddress; }
        }
        /// <summary>
        /// 联系人
        /// </summary>
        public string Contact
        {
            set { _contact = value; }
            get { return _contact; }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string ContactPhone
        {
            set { _contactphone = value; }
            get { return _contactphone; }
        }
        /// <summary>
        /// 发展机构编码
        /// </summary>
        public string OrganNo
        {
            set { _organno = value; }
            get { return _organno; }
        }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime CreateDate
        {
            // A value type, so an unset date reads as DateTime.MinValue, not null.
            set { _createdate = value; }
            get { return _createdate; }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            // Status is a string, so any comparison must use the text form of a status code.
            set { _status = value; }
            get { return _status; }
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
        /// 孵化后公众号对应的AppID
        /// </summary>
        public string AppID
        {
            set { _appid = value; }
            get { return _appid; }
        }
        /// <summary>
        /// 孵化后公众号对应的AppSecret
        /// </summary>
        public string AppSecret
        {
            set { _appsecret = value; }
            get { return _appsecret; }
        }
        /// <summary>
        /// 孵化后公众号对应的EncodingAESKey
        /// </summary>
        public string EncodingAESKey
        {
            set { _encodingaeskey = value; }
            get { return _encodingaeskey; }
        }

        /// <summary>
        /// 是否同步当前ERP门店
        /// </summary>
        public int IsSync { get; set; }
        /// <summary>
        /// 发展机构是否成功
        /// </summary>
        public int OrganStatus { get; set; }
        /// <summary>
        /// 发展机构名称
        /// </summary>
        public string OrganName { get; set; }

        /// <summary>
        /// 组编码
        /// </summary>
        public string GroupSerialNo { get; set; }
        /// <summary>
        /// 上传日志 1允许 0 不允许
        /// </summary>
        public int HasLogUploadRight { get; set; }
        /// <summary>
        /// 贴牌扩展products
        /// </summary>
        public string ProductIdExt
        {
            set { _productidExt = value; }
            get { return _productidExt; }
        }
        #endregion Model
    }
}
