namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商
    /// </summary>
    public class ItemSup
    {
        public string item_no { get; set; }
    }
}
