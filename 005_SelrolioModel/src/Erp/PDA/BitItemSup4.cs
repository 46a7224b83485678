namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品供应商主键
    /// </summary>
    public class BitItemSup4
    {
        public int sup_id { get; set; }
    }
}
