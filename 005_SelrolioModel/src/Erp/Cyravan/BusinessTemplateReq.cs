namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 同步门店商品的业务信息请求
    /// </summary>
    public class BusinessTemplateReq : BaseReq
    {
        /// <summary>版本号</summary>
        public string RowVersion { get; set; }

        /// <summary>设置编号</summary>
        public string TemplateNo { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>查询数</summary>
        public int QueryCount { get; set; }
    }
}
