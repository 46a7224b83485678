namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品打印列请求
    /// </summary>
   public  class ItemPrintColumnReq:BaseReq
    {
    }
}
