namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 修改商品类别请求
    /// </summary>
    public class UpdateItemClsInfoReq : BaseReq
    {
        public string ItemClsName { get; set; }
        public string ItemClsNo { get; set; }
        public string ItemClsParentNo { get; set; }
    }
}
