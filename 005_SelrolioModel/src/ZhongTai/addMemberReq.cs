namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台新增会员请求
    /// </summary>
    public class addMemberReq
    {
        public string gradeId { get; set; }
        public string name { get; set; }
        public string sex { get; set; }
        public string tel { get; set; }
        public string birth { get; set; }
        public string entityCardNo { get; set; }
        public string bsalesmanId { get; set; }
        public string storeCode { get; set; }
        public string extField { get; set; }
    }
}
