namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取会员列表请求
    /// </summary>
    public class GetVipListReq : BaseReq
    {
        public string VipNo { get; set; }
    }
}
