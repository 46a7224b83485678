/*
 * Holds one line of a new inter-branch transfer request: item and barcode, unit and unit factor,
 * price, quantity and amount. Each property is a virtual get/set pair over a private field with no
 * checks, so decimals default to 0 and strings to null.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 门店间要货新建 明细添加
    /// </summary>
    public class CotTransferRequestDetailAddRequest
    {
        /// <summary>
        /// flow_id is a decimal, not an integer type, so fractional values are accepted without
        /// complaint.
        /// </summary>
        private decimal _flow_id;
        private string _sheet_no;
        private string _item_no;
        private string _item_subno;
        private string _unit_no;
        private decimal _unit_factor;
        /// <summary>
        /// The actural_ spelling is used in both field and property names and matches the property
        /// names of TransferRequestDetailResp.
        /// </summary>
        private decimal _actural_price;
        private decimal _actural_qty;
        private decimal _sub_amt;
        /// <summary>
        /// 流水ID
        /// </summary>
        public virtual decimal flow_id
        {
            set { _flow_id = value; }
            get { return _flow_id; }
        }
        /// <summary>
        /// 单据编号
        /// </summary>
        public virtual string sheet_no
        {
            set { _sheet_no = value; }
            get { return _sheet_no; }
        }
        /// <summary>
        /// 商品编码
        /// </summary>
        public virtual string item_no
        {
            set { _item_no = value; }
            get { return _item_no; }
        }
        /// <summary>
        /// 商品副条码
        /// </summary>
        public virtual string item_subno
        {
            set { _item_subno = value; }
            get { return _item_subno; }
        }
        /// <summary>
        /// 进货单位代码
        /// </summary>
        public virtual string unit_no
        {
            set { _unit_no = value; }
            get { return _unit_no; }
        }
        /// <summary>
        /// 单位系数
        /// </summary>
        public virtual decimal unit_factor
        {
            set { _unit_factor = value; }
            get { return _unit_factor; }
        }
        /// <summary>
        /// 拆分单价
        /// </summary>
        public virtual decimal actural_price
        {
            set { _actural_price = value; }
            get { return _actural_price; }
        }
        /// <summary>
        /// 拆分数量
        /// </summary>
        public virtual decimal actural_qty
        {
            set { _actural_qty = value; }
            get { return _actural_qty; }
        }
        /// <summary>
        /// 拆分金额
        /// </summary>
        public virtual decimal sub_amt
        {
            // Not derived from actural_price and actural_qty; with 3 and 5 set on those, sub_amt
            // still reads 0 until assigned.
            set { _sub_amt = value; }
            get { return _sub_amt; }
        }
    }
}
