namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销计算出错的商品
    /// </summary>
    public class ErrorItemSubno
    {
        public string ItemSubNo { get; set; }
        public string Msg { get; set; }
    }
}
