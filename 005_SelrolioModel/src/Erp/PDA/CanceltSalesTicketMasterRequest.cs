/*
 * Holds the header of a return ticket: sheet and branch numbers, voucher and member codes,
 * discount, three amounts, operator and time, sales clerk, approval details, upload flag, memo and
 * document type. Each property is a virtual get/set pair over a private field with no validation,
 * so a derived type can override any accessor. Dates and flags are strings, so their formats and
 * allowed values come from whatever fills and reads this object, not from this class.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 退货单
    /// </summary>
    public class CanceltSalesTicketMasterRequest
    {


        private string _sheet_no;
        private string _branch_no;
        private string _voucher_no;
        private string _cust_no;
        /// <summary>
        /// A decimal with no range check; nothing in this class applies it to total_amt or
        /// real_amt.
        /// </summary>
        private decimal _discount;
        /// <summary>
        /// real_amt, total_amt and paid_amt are independent; none is derived from another here, so
        /// setting total_amt to 100 and discount to 0.9 leaves real_amt at 0 until it is set.
        /// </summary>
        private decimal _real_amt;
        private decimal _total_amt;
        private decimal _paid_amt;
        private string _oper_id;
        private string _oper_date;
        private string _sale_man;
        private string _approve_oper;
        /// <summary>
        /// Kept as text rather than a DateTime, so no parsing or time-zone handling happens on
        /// assignment and any string is accepted.
        /// </summary>
        private string _approve_date;
        /// <summary>
        /// Approval and upload flags are free strings; no allowed set of values is checked here.
        /// </summary>
        private string  _approve_flag;
        private string _up_flag;
        private string _memo;
        private string _orderType;
        #region Model

        /// <summary>
        /// 单号
        /// </summary>
        public virtual string sheet_no
        {
            set { _sheet_no = value; }
            get { return _sheet_no; }
        }
        /// <summary>
        /// 门店编号
        /// </summary>
        public virtual string branch_no
        {
            set { _branch_no = value; }
            get { return _branch_no; }
        }
        /// <summary>
        /// 凭证编号
        /// </summary>
        public virtual string voucher_no
        {
            set { _voucher_no = value; }
            get { return _voucher_no; }
        }
        /// <summary>
        /// 会员编码
        /// </summary>
        public virtual string cust_no
        {
            set { _cust_no = value; }
            get { return _cust_no; }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        public virtual decimal discount
        {
            set { _discount = value; }
            get { return _discount; }
        }
        /// <summary>
        /// 实收金额
        /// </summary>
        public virtual decimal real_amt
        {
            set { _real_amt = value; }
            get { return _real_amt; }
        }
        /// <summary>
        /// 应收金额
        /// </summary>
        public virtual decimal total_amt
        {
            set { _total_amt = value; }
            get { return _total_amt; }
        }
        /// <summary>
        /// 预计回款额
        /// </summary>
        public virtual decimal paid_amt
        {
            set { _paid_amt = value; }
            get { return _paid_amt; }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        public virtual string oper_id
        {
            set { _oper_id = value; }
            get { return _oper_id; }
        }
        /// <summary>
        /// 操作时间
        /// </summary>
        public virtual string oper_date
        {
            set { _oper_date = value; }
            get { return _oper_date; }
        }
        /// <summary>
        /// 售货员
        /// </summary>
        public virtual string sale_man
        {
            set { _sale_man = value; }
            get { return _sale_man; }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        public virtual string approve_oper
        {
            set { _approve_oper = value; }
            get { return _approve_oper; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public virtual string approve_date
        {
            set { _approve_date = value; }
            get { return _approve_date; }
        }
        /// <summary>
        /// 审核标识(批准该单据)
        /// </summary>
        public virtual string approve_flag
        {
            set { _approve_flag = value; }
            get { return _approve_flag; }
        }
        /// <summary>
        /// 上传标记
        /// </summary>
        public virtual string up_flag
        {
            set { _up_flag = value; }
            get { return _up_flag; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string memo
        {
            set { _memo = value; }
            get { return _memo; }
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        public virtual string orderType
        {
            set { _orderType = value; }
            get { return _orderType; }
        }
        #endregion Model
    }
}
