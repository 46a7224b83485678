namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品信息（分页下载、按商品编码获取）
    /// </summary>
    public class BitItemInfo2 : BitItemInfo
    {
        public decimal flow_id { get; set; }
    }
}
