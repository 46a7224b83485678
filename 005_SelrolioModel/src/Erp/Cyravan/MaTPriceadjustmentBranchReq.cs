namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调价单门店信息
    /// </summary>
    public class MaTPriceadjustmentBranchReq
    {
        public string BranchId { get; set; }
        public string SheetNo { get; set; }
    }
}
