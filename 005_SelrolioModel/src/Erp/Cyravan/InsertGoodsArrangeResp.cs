namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存商品陈列单返回信息
    /// </summary>
    public class InsertGoodsArrangeResp
    {
        public string SheetNo { get; set; }
    }
}
