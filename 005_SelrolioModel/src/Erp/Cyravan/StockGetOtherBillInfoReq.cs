namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取其他出入库单信息请求
    /// </summary>
    public class StockGetOtherBillInfoReq : BaseReq
    {
        public string SheetNo { get; set; }
    }
}
