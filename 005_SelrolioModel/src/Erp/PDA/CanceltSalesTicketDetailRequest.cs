/*
 * Holds one line of a return ticket: item, barcode, unit and factor, source price and quantity,
 * actual price and quantity, subtotal, the original ticket reference and a quantity. Every
 * property is a virtual get/set pair over its own private field with no checks, so decimals start
 * at 0 and strings at null until set. Nothing here computes any value from another; whoever fills
 * the object supplies each one.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 退货单 明细添加
    /// </summary>
    public class CanceltSalesTicketDetailRequest
    {
        /// <summary>
        /// Backing fields, one per property; the property old_flowId reads and writes _old_flowid,
        /// whose casing differs, so search for both spellings when renaming.
        /// </summary>
        private decimal _flow_id;
        private string _sheet_no;
        private string _item_no;
        private string _item_subno;
        private string _unit_no;
        private decimal _unit_factor;
        private decimal _original_price;
        private decimal _original_qty;
        private decimal _actual_price;
        private decimal _actual_qty;
        private decimal _sub_amt;
        private string _old_flowid;
        private decimal _qty;




        /// <summary>
        /// 流水序号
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
        /// 副条码
        /// </summary>
        public virtual string item_subno
        {
            set { _item_subno = value; }
            get { return _item_subno; }
        }
        /// <summary>
        /// 销售单位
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
        /// 源单价格
        /// </summary>
        public virtual decimal original_price
        {
            set { _original_price = value; }
            get { return _original_price; }
        }
        /// <summary>
        /// 源单数量
        /// </summary>
        public virtual decimal original_qty
        {
            set { _original_qty = value; }
            get { return _original_qty; }
        }
        /// <summary>
        /// 实际单价
        /// </summary>
        public virtual decimal actual_price
        {
            set { _actual_price = value; }
            get { return _actual_price; }
        }
        /// <summary>
        /// 实际数量
        /// </summary>
        public virtual decimal actual_qty
        {
            set { _actual_qty = value; }
            get { return _actual_qty; }
        }
        /// <summary>
        /// 小计金额
        /// </summary>
        public virtual decimal sub_amt
        {
            // Stored as given with no link to actual_price or actual_qty; with 2.50 and 4 set on
            // those, sub_amt still reads 0 until it is assigned.
            set { _sub_amt = value; }
            get { return _sub_amt; }
        }
        /// <summary>
        /// 原单据的小票号
        /// </summary>
        public virtual string old_flowId
        {
            set { _old_flowid = value; }
            get { return _old_flowid; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public virtual decimal qty
        {
            // A separate decimal from actual_qty and original_qty; setting one never changes the
            // others.
            set { _qty = value; }
            get { return _qty; }
        }
    }
}
