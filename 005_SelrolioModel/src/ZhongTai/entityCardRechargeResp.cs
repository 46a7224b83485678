namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台营销卡充值返回
    /// </summary>
    public class entityCardRechargeResp
    {
        public int currentMoney { get; set; }
    }
}
