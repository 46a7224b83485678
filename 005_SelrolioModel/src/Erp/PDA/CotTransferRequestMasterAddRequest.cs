/*
 * Holds the header of a new inter-branch transfer request: sheet number, receiving and sending
 * branch codes, operator and time, total amount, and upload and approval flags. Each property is a
 * virtual get/set pair over a private field with no validation.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 门店间要货新建 主表添加
    /// </summary>
    public class CotTransferRequestMasterAddRequest
    {
        private string _sheet_no;
        /// <summary>
        /// Nothing here checks that in_branch_no and out_branch_no are set or that they differ.
        /// </summary>
        private string _in_branch_no;
        private string _out_branch_no;
        private string _oper_id;
        /// <summary>
        /// Operation time is kept as text, whereas TransferRequestMasterResp holds oper_date as a
        /// DateTime.
        /// </summary>
        private string _oper_date;
        /// <summary>
        /// Not summed from detail lines; the caller sets it, and it stays 0 otherwise.
        /// </summary>
        private decimal _total_amt;
        private string _up_flag;
        private string _approve_flag;
        /// <summary>
        /// 销售要货单单据编号
        /// </summary>
        public virtual string sheet_no
        {
            set { _sheet_no = value; }
            get { return _sheet_no; }
        }
        /// <summary>
        /// 调入门店
        /// </summary>
        public virtual string in_branch_no
        {
            set { _in_branch_no = value; }
            get { return _in_branch_no; }
        }
        /// <summary>
        /// 调出门店
        /// </summary>
        public virtual string out_branch_no
        {
            set { _out_branch_no = value; }
            get { return _out_branch_no; }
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
        /// 金额
        /// </summary>
        public virtual decimal total_amt
        {
            set { _total_amt = value; }
            get { return _total_amt; }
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
        /// 批准标记
        /// </summary>
        public virtual string approve_flag
        {
            set { _approve_flag = value; }
            get { return _approve_flag; }
        }

    }
}
