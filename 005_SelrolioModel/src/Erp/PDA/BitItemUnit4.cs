namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品换算率
    /// </summary>
    public class BitItemUnit4
    {
        public string item_subno { get; set; }

        public decimal unit_factor { get; set; }
    }
}
