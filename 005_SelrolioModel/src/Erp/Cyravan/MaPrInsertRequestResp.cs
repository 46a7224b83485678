namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存要货单返回信息
    /// </summary>
    public class MaPrInsertRequestResp
    {
        public string SheetNo { get; set; }
    }
}
