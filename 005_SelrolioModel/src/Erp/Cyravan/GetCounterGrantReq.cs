namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取柜组权限请求
    /// </summary>
    public class GetCounterGrantReq : BaseReq
    {
        public string CounterNo { get; set; }
        public string OperId { get; set; }
    }
}
