namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 查询会员消费明细返回信息
    /// </summary>
    public class MaPrGetVipPayDetailResp
    {
        public string CardAmt { get; set; }
        public string LsExei { get; set; }
        public string Msg { get; set; }
        public string Ret { get; set; }
    }
}
