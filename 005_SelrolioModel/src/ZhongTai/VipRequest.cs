namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台会员查询条件
    /// </summary>
    public class VipRequest
    {
        public string userSerNumber { get; set; }
    }
}
