using System;
using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 中台会员详情
    /// </summary>
    public class ZhongTaiVipDetailResponse
    {
        public int? avoidPayPwdMaxMoney { get; set; }
        public DateTime? birth { get; set; }
        public string cardNo { get; set; }
        public int? consumBalance { get; set; }
        public int? currentIntegralB { get; set; }
        public int? discount { get; set; }
        public List<ZhongTaiEntityCardsQueryResponse> entityCards { get; set; }
        public string erpCode { get; set; }
        public int? gradeId { get; set; }
        public string gradeName { get; set; }
        public int? isPwd { get; set; }
        public string name { get; set; }
        public int? plusMemberFlag { get; set; }
        public int? preferentialType { get; set; }
        public int? rechargeBalance { get; set; }
        public string tel { get; set; }
        public string userId { get; set; }
    }
}
