/*
 * Holds the query fields for one cart or item listing request on top of BaseReq: paging, store,
 * customer, bill type, operator, item class, search text, DC code, sort order and zero-stock or
 * zero-quantity display flags. It has no logic, and only the two page fields are numbers.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 收银单保存（收银单表头）
    /// </summary>
    public class ShoppingCartReq : BaseReq
    {
        /// <summary>页码</summary>
        public int PageIndex { set; get; }

        /// <summary>分页行数</summary>
        public int PageSize { set; get; }

        /// <summary>门店编码</summary>
        public string BranchNo { set; get; }

        /// <summary>客户编码</summary>
        public string SupNo { set; get; }

        /// <summary>单据类别</summary>
        public string BillType { set; get; }

        /// <summary>操作人编码</summary>
        public string OperId { set; get; }
        /// <summary>商品大类</summary>

        public string Itemcls { set; get; }

        /// <summary>搜索条件</summary>
        public string SeacharData { set; get; }

        /// <summary>DC编码</summary>
        public string DCBranchId { set; get; }

        /// <summary>库存清零</summary>
        public string ShowZeroStockItem { set; get; }

        /// <summary>排序</summary>
        public string ItemOrderType { set; get; }

        /// <summary>
        /// Like the other filters here it is a string with no default, so it stays null unless the
        /// caller sets it.
        /// </summary>
        public string ItemDeptno { set; get; }

        /// <summary>0 显示 1 不显示</summary>
        public string ShowZeroNumItem { set; get; }
    }
}
