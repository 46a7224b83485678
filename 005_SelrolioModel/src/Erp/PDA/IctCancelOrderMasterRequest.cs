/*
 * Holds the header of a return order: sheet, branch and voucher numbers, supplier code, operator
 * and time, buyer, total amount, approval data, memo, upload flag, document type and warehouse
 * code. Each property is a virtual get/set pair over a private field with no validation. Compared
 * with CanceltSalesTicketMasterRequest it has a supplier code, a buyer and a warehouse, and a
 * single amount instead of three.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 退货单主表
    /// </summary>
    public class IctCancelOrderMasterRequest
    {

        private string _sheet_no;
        private string _branch_no;
        private string _voucher_no;
        private string _supcust_no;
        private string _oper_id;
        private string _oper_date;
        private string _order_man;
        /// <summary>
        /// Not summed from the detail lines; it stays 0 unless the caller sets it.
        /// </summary>
        private decimal _total_amt;
        private string _approve_oper;
        /// <summary>
        /// Dates are strings, so no parsing happens on assignment and any format passes.
        /// </summary>
        private string _approve_date;
        /// <summary>
        /// Flags are free strings; no allowed set of values is enforced here.
        /// </summary>
        private string _approve_flag;
        private string _memo;
        private string _up_flag;
        private string _orderType;
        /// <summary>
        /// Warehouse code, present in this header but not in the sales-ticket header.
        /// </summary>
        private string _wh_no;
        #region Model

        /// <summary>
        /// 单据编号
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
        /// 供应商编号
        /// </summary>
        public virtual string supcust_no
        {
            set { _supcust_no = value; }
            get { return _supcust_no; }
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
        /// 采购员
        /// </summary>
        public virtual string order_man
        {
            set { _order_man = value; }
            get { return _order_man; }
        }
        /// <summary>
        /// 总金额
        /// </summary>
        public virtual decimal total_amt
        {
            set { _total_amt = value; }
            get { return _total_amt; }
        }
        /// <summary>
        /// 批准人
        /// </summary>
        public virtual string approve_oper
        {
            set { _approve_oper = value; }
            get { return _approve_oper; }
        }
        /// <summary>
        /// 批准时间
        /// </summary>
        public virtual string approve_date
        {
            set { _approve_date = value; }
            get { return _approve_date; }
        }
        /// <summary>
        /// 批准标记
        /// </summary>
        public virtual string approve_flag
        {
            set { _approve_flag = value; }
            get { return _approve_flag; }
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
        /// 上传标记
        /// </summary>
        public virtual string up_flag
        {
            set { _up_flag = value; }
            get { return _up_flag; }
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        public virtual string orderType
        {
            set { _orderType = value; }
            get { return _orderType; }
        }
        /// <summary>
        /// 仓库编码
        /// </summary>
        public virtual string wh_no
        {
            set { _wh_no = value; }
            get { return _wh_no; }
        }
        #endregion Model
    }
}
