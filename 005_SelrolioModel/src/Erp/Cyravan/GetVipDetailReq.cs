namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取会员详情请求
    /// </summary>
    public class GetVipDetailReq : BaseReq
    {
        public string CardId { get; set; }
        public string CardType { get; set; }
    }
}
