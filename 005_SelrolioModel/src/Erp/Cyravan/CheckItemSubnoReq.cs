namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 检查商品条码请求
    /// </summary>
    public class CheckItemSubnoReq : BaseReq
    {
        public string AddType { get; set; }
        public string ItemNo { get; set; }
        public string ItemSubno { get; set; }
    }
}
