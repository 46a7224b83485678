namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售单主表信息
    /// </summary>
    public class MaTSalessMasterRequest
    {
        public string UpFlag { get; set; }
    }
}
