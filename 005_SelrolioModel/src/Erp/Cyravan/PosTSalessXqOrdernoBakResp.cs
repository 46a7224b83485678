namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 饿了么订单响应实体
    /// </summary>
    public class PosTSalessXqOrdernoBakResp
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 饿了么平台订单号
        /// </summary>
        public string XqOrderNo { get; set; }
    }
}
