namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台充值规则赠送的优惠券
    /// </summary>
    public class GiveCouponsVo
    {
        public int num { get; set; }
    }
}
