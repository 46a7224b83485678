/*
 * Holds one store record for a tenant as a plain data carrier: each property either wraps a
 * private backing field or is an auto-property. None of them validates, converts or derives
 * anything, so a getter returns exactly what the last setter stored. CustBranchInfo carries an
 * instance of this class next to a CustInfo, so the store and tenant records travel together.
 * Members that were never assigned keep their type defaults: null for strings, 0 for CustId,
 * SynStatus, Longitude and Latitude, and DateTime.MinValue for CreateDate.
 */
using System;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 门店信息字段库表
    /// </summary>
    public class BranchInfo
    {
        #region Model
        /// <summary>
        /// Backing fields for the wrapped properties. Longitude, Latitude, Province, City,
        /// SynStatus and ChannelValue are auto-properties and have no field in this list.
        /// </summary>
        private int _custid;
        private string _branchid;
        private string _branchname;
        private string _branchtype;
        private string _branchaddress;
        private string _contact;
        private string _contactphone;
        /// <summary>
        /// Coordinates are kept here as text and again as decimals in Longitude and Latitude. The
        /// class does not copy between the two forms, so setting BranchLon leaves Longitude at 0
        /// unless the caller also sets it.
        /// </summary>
        private string _branchlon;
        private string _branchlat;
        /// <summary>
        /// CountryId, ProvinceId and CityId are kept apart from the Province and City name strings,
        /// and neither set is filled from the other.
        /// </summary>
        private string _countryid;
        private string _provinceid;
        private string _cityid;
        private string _status;
        /// <summary>
        /// DateTime is a value type, so a record whose CreateDate was never set reads back as
        /// DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _createdate;
        private string _serialno;
        private string _dogid;
        private string _versionno;
        private string _branchDescription;
        private string _organNo;
        private string _productSerialNo;

        /// <summary>
        /// 租户
        /// </summary>
        public int CustId
        {
            // An int, so it reads 0 until it is assigned; the class cannot tell an unset value
            // from an explicit 0.
            set { _custid = value; }
            get { return _custid; }
        }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchId
        {
            set { _branchid = value; }
            get { return _branchid; }
        }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName
        {
            set { _branchname = value; }
            get { return _branchname; }
        }
        /// <summary>
        /// 门店类型
        /// </summary>
        public string BranchType
        {
            set { _branchtype = value; }
            get { return _branchtype; }
        }
        /// <summary>
        /// 详细地址
        /// </summary>
        public string BranchAddress
        {
            set { _branchaddress = value; }
            get { return _branchaddress; }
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
        /// 经度
        /// </summary>
        public string BranchLon
        {
            // The text is stored exactly as given and is never parsed here, so malformed
            // coordinates are kept and any parsing is left to callers.
            set { _branchlon = value; }
            get { return _branchlon; }
        }
        /// <summary>
        /// 纬度
        /// </summary>
        public string BranchLat
        {
            set { _branchlat = value; }
            get { return _branchlat; }
        }
        /// <summary>
        /// 国家ID
        /// </summary>
        public string CountryId
        {
            set { _countryid = value; }
            get { return _countryid; }
        }
        /// <summary>
        /// 省份ID
        /// </summary>
        public string ProvinceId
        {
            set { _provinceid = value; }
            get { return _provinceid; }
        }
        /// <summary>
        /// 城市ID
        /// </summary>
        public string CityId
        {
            set { _cityid = value; }
            get { return _cityid; }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            // Status is a free string, and the class checks it against no set of allowed values.
            set { _status = value; }
            get { return _status; }
        }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime CreateDate
        {
            set { _createdate = value; }
            get { return _createdate; }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo
        {
            set { _serialno = value; }
            get { return _serialno; }
        }
        /// <summary>
        /// 加密ID
        /// </summary>
        public string DogId
        {
            set { _dogid = value; }
            get { return _dogid; }
        }
        /// <summary>
        /// 版本号
        /// </summary>
        public string VersionNo
        {
            set { _versionno = value; }
            get { return _versionno; }
        }
        /// <summary>
        /// 门店说明
        /// </summary>
        public string BranchDescription
        {
            set { _branchDescription = value; }
            get { return _branchDescription; }
        }
        /// <summary>
        /// 经度
        /// </summary>
        public decimal Longitude { get; set; }
        /// <summary>
        /// 纬度
        /// </summary>
        public decimal Latitude { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        public string Province { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 发展门店ERP编码
        /// </summary>
        public string OrganNo
        {
            set { _organNo = value; }
            get { return _organNo; }
        }
        /// <summary>
        /// 数据同步状态
        /// </summary>
        public int SynStatus { get; set; }
        /// <summary>
        /// 渠道标记
        /// </summary>
        public string ChannelValue { get; set; }
        /// <summary>
        /// 产品序列号
        /// </summary>
        public string ProductSerialNo
        {
            // Kept separate from SerialNo; the class does not relate or fall back between the two
            // values.
            set { _productSerialNo = value; }
            get { return _productSerialNo; }
        }
        #endregion Model
    }

}
