using System.Collections.Generic;

namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员充值规则
    /// </summary>
    public class rechargeRuleResp
    {
        public string ruleId { get; set; }
        public int money { get; set; }
        public int giveMoney { get; set; }
        public int giveIntegral { get; set; }
        public List<GiveCouponsVo> giveCouponsVoList { get; set; }
        public string memberDay { get; set; }
        public int memberDayGiveMoney { get; set; }
        public int memberDayGiveScore { get; set; }
        public List<GiveCouponsVo> memberDayGiveCouponsList { get; set; }
        public string firstRecharge { get; set; }
        public int firstGiveMoney { get; set; }
        public List<GiveCouponsVo> firstGiveCouponsVoList { get; set; }
    }
}
