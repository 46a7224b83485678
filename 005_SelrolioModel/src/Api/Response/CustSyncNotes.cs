/*
 * Records a sync note for one tenant and store, keyed by data type and carrying a timestamp and
 * create and update times. All properties simply wrap private fields and perform no checks.
 */
using System;

namespace Selrolio.Model.Api.Response
{
    /// <summary>
    /// 通知中心表
    /// </summary>
    public class custsyncnotes
    {
        #region Model
        private int _custid;
        private string _datatype;
        private string _branchno;
        /// <summary>
        /// Timestamp is kept as a string separate from the DateTime fields, so nothing here parses
        /// or orders it.
        /// </summary>
        private string _timestamp;
        /// <summary>
        /// Both DateTime fields read DateTime.MinValue when never set, and nothing here keeps
        /// UpdateTime at or after CreateTime.
        /// </summary>
        private DateTime _createtime;
        private DateTime _updatetime;
        /// <summary>
        /// 企业ID
        /// </summary>
        public int CustId
        {
            set { _custid = value; }
            get { return _custid; }
        }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType
        {
            set { _datatype = value; }
            get { return _datatype; }
        }
        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchNo
        {
            set { _branchno = value; }
            get { return _branchno; }
        }
        /// <summary>
        /// 时间戳
        /// </summary>
        public string Timestamp
        {
            set { _timestamp = value; }
            get { return _timestamp; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            set { _updatetime = value; }
            get { return _updatetime; }
        }
        #endregion Model
    }
}
