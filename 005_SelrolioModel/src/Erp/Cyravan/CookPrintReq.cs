namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 标签打印及启停用参数
    /// </summary>
   public class CookPrintReq:BaseReq
    {
        /// <summary>打印人</summary>
        public string PrintName { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>展示柜台</summary>
        public string ItemSubNo { get; set; }

        /// <summary>版本号</summary>
        public string RowVersion { get; set; }

        /// <summary>查询数</summary>
        public int QueryCount { get; set; }
    }
}
