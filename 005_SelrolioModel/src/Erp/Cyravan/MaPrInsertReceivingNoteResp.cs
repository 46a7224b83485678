namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存收货单返回信息
    /// </summary>
    public class MaPrInsertReceivingNoteResp
    {
        public string SheetNo { get; set; }
    }
}
