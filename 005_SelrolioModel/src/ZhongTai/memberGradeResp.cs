namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员等级
    /// </summary>
    public class memberGradeResp
    {
        public string id { get; set; }
        public string erpCode { get; set; }
        public string name { get; set; }
    }
}
