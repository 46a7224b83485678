/*
 * Supplier summary plus the master and detail rows of a purchase receipt, which
 * SupplyOrderDataUploadReq carries as InMaster and InDetail. Every property on the two receipt
 * classes wraps its own private field with no checks. Unset strings stay null, numbers stay 0, and
 * the date stays DateTime.MinValue. Quantities, prices and amounts are stored independently:
 * nothing here derives Amt from Price and Qty or totals the detail rows into the master.
 */
using System;

namespace Selrolio.Model.Erp.Other
{
    public class SupInfo
    {
       /// <summary>
       /// Supplier number and name with OperName and SupMan text; nothing here is wrapped or
       /// checked.
       /// </summary>
       public string SupNo { get; set; }
       public string SupName { get; set; }
       public string OperName { get; set; }
       public string SupMan { get; set; }
    }


    /// <summary>
    /// Header of one purchase receipt. Its OrderId and CustId fields also appear on each
    /// supplyindetail row.
    /// </summary>
    public class supplyinmaster
    {
        /// <summary>
        /// Backing field for CustId; it reads 0 until set.
        /// </summary>
        private int _custid;
        /// <summary>
        /// 租户数据库ID
        /// </summary>
        public int CustId { get { return _custid; } set { _custid = value; } }
        private string _supno;
        /// <summary>
        /// 供应商ID
        /// </summary>
        public string SupNo { get { return _supno; } set { _supno = value; } }
        private string _supname;
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupName { get { return _supname; } set { _supname = value; } }
        private string _orderid;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get { return _orderid; } set { _orderid = value; } }
        /// <summary>
        /// Header quantity holds whatever the caller sets; this class does not sum the detail rows
        /// into it.
        /// </summary>
        private decimal _qty;
        /// <summary>
        /// 订单数量
        /// </summary>
        public decimal Qty { get { return _qty; } set { _qty = value; } }
        private decimal _amt;
        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal Amt { get { return _amt; } set { _amt = value; } }
        private string _branchno;
        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchNo { get { return _branchno; } set { _branchno = value; } }
        private string _branchname;
        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get { return _branchname; } set { _branchname = value; } }
        private string _buyerno;
        /// <summary>
        /// 采购员ID
        /// </summary>
        public string BuyerNo { get { return _buyerno; } set { _buyerno = value; } }
        private string _buyername;
        /// <summary>
        /// 采购员名称
        /// </summary>
        public string BuyerName { get { return _buyername; } set { _buyername = value; } }
        /// <summary>
        /// DateTime is a value type, so an unset creation time reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        private DateTime _createtime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get { return _createtime; } set { _createtime = value; } }
        private string _deliveryman;
        /// <summary>
        /// 配送员
        /// </summary>
        public string DeliveryMan { get { return _deliveryman; } set { _deliveryman = value; } }
        private string _contact;
        /// <summary>
        /// 联系方式
        /// </summary>
        public string Contact { get { return _contact; } set { _contact = value; } }
        private string _procureno;
        /// <summary>
        /// 采购单号
        /// </summary>
        public string ProcureNo { get { return _procureno; } set { _procureno = value; } }
        /// <summary>
        /// Integer flag that its summary limits to 0 or 1, with 0 as the default. Nothing here
        /// rejects other values such as 2.
        /// </summary>
        private int _isPart;
        /// <summary>
        /// 是否拆单（0：否 1：是）
        /// </summary>
        public int IsPart { get { return _isPart; } set { _isPart = value; } }
    }

    /// <summary>
    /// One line of a purchase receipt. Its Price, Qty and Amt sit beside separate RealPrice,
    /// RealQty and RealAmt values.
    /// </summary>
    public class supplyindetail
    {
        /// <summary>
        /// Line id uses a 64-bit long, while CustId is a 32-bit int.
        /// </summary>
        private long _id;
        /// <summary>
        /// 明细ID
        /// </summary>
        public long Id { get { return _id; } set { _id = value; } }
        private int _custid;
        /// <summary>
        /// 租户数据库ID
        /// </summary>
        public int CustId { get { return _custid; } set { _custid = value; } }
        private string _orderid;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderId { get { return _orderid; } set { _orderid = value; } }
        private string _itemno;
        /// <summary>
        /// 单品编号
        /// </summary>
        public string ItemNo { get { return _itemno; } set { _itemno = value; } }
        private string _itemsubno;
        /// <summary>
        /// 单品子编号
        /// </summary>
        public string ItemSubNo { get { return _itemsubno; } set { _itemsubno = value; } }
        private string _itemname;
        /// <summary>
        /// 单品名称
        /// </summary>
        public string ItemName { get { return _itemname; } set { _itemname = value; } }
        private string _unit;
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get { return _unit; } set { _unit = value; } }
        private string _itemsize;
        /// <summary>
        /// 规格
        /// </summary>
        public string ItemSize { get { return _itemsize; } set { _itemsize = value; } }
        private decimal _price;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get { return _price; } set { _price = value; } }
        private decimal _qty;
        /// <summary>
        /// 订单数量
        /// </summary>
        public decimal Qty { get { return _qty; } set { _qty = value; } }
        private decimal _amt;
        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal Amt { get { return _amt; } set { _amt = value; } }
        /// <summary>
        /// Actual values are their own fields. A difference from Price, Qty or Amt is kept only
        /// because both sides are set, for example Qty 10 with RealQty 8.
        /// </summary>
        private decimal _realprice;
        /// <summary>
        /// 实际价格
        /// </summary>
        public decimal RealPrice { get { return _realprice; } set { _realprice = value; } }
        private decimal _realqty;
        /// <summary>
        /// 实际数量
        /// </summary>
        public decimal RealQty { get { return _realqty; } set { _realqty = value; } }
        private decimal _realamt;
        /// <summary>
        /// 实际金额
        /// </summary>
        public decimal RealAmt { get { return _realamt; } set { _realamt = value; } }
    }
}
