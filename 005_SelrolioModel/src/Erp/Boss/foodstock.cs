/*
 * Holds one stock row for an item in a store: a quantity and a cost amount plus identifying codes
 * and names. Each property passes straight through to a field, with no rounding, sign check or
 * derivation between quantity and cost.
 */
namespace Selrolio.Model.Erp.Boss
{
    /// <summary>
    /// 商品库存实体
    /// </summary>
    public class foodstock
    {
        /// <summary>
        /// Fields with no access modifier are private by default in C#, so only the properties
        /// below reach them.
        /// </summary>
        long _flowid;
        int _custid;
        string _foodno;
        string _foodname;
        string _unit;
        string _itemno;
        string _itemname;
        string _branchno;
        /// <summary>
        /// Decimal keeps quantity and cost exact in base ten. A unit cost must be computed by the
        /// caller: for example, CostAmt 12.50 divided by StockQty 5 gives 2.50. Dividing a decimal
        /// when StockQty is 0 throws a DivideByZeroException.
        /// </summary>
        decimal _stockqty;
        decimal _costamt ;

        /// <summary>
        /// 流水号 
        /// </summary>
        public long FlowId
        {
            set { _flowid = value; }
            get { return _flowid; }
        }
        /// <summary>
        /// 企业ID 
        /// </summary>
        public int CustId
        {
            set { _custid = value; }
            get { return _custid; }
        }
        /// <summary>
        /// 货号 
        /// </summary>
        public string FoodNo
        {
            set { _foodno = value; }
            get { return _foodno; }
        }
        /// <summary>
        /// 商品名称 
        /// </summary>
        public string FoodName
        {
            set { _foodname = value; }
            get { return _foodname; }
        }
        /// <summary>
        /// 基本单位 
        /// </summary>
        public string Unit
        {
            set { _unit = value; }
            get { return _unit; }
        }
        /// <summary>
        /// ItemNo and ItemName are separate from FoodNo and FoodName, and the class does not keep
        /// the two pairs in step.
        /// </summary>
        public string ItemNo
        {
            set { _itemno = value; }
            get { return _itemno; }
        }
        /// <summary>
        /// 物品名称 
        /// </summary>
        public string ItemName
        {
            set { _itemname = value; }
            get { return _itemname; }
        }
        /// <summary>
        /// 门店编号 
        /// </summary>
        public string BranchNo
        {
            set { _branchno = value; }
            get { return _branchno; }
        }
        /// <summary>
        /// 库存数量 
        /// </summary>
        public decimal StockQty
        {
            set { _stockqty = value; }
            get { return _stockqty; }
        }
        /// <summary>
        /// 成本金额 
        /// </summary>
        public decimal CostAmt
        {
            set { _costamt = value; }
            get { return _costamt; }
        }
    }
}
