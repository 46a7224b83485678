namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取门店周期报表参数
    /// </summary>
    public class GetFreashPrBillCpReportReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }
    }
}
