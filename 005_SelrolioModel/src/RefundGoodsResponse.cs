namespace Selrolio.Model
{
    /// <summary>
    /// 退货单明细
    /// </summary>
    public class RefundGoodsResponse
    {
    }
}
