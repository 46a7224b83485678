namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存收货退货单返回信息
    /// </summary>
    public class MaPrInsertReceivingReturnResp
    {
        public string SheetNo { get; set; }
    }
}
