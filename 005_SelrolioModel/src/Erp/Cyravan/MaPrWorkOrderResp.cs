namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存工单返回信息
    /// </summary>
    public class MaPrWorkOrderResp
    {
        public string SheetNo { get; set; }
    }
}
