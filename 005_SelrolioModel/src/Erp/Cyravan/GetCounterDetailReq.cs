namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取柜台详情参数
    /// </summary>
    public class GetCounterDetailReq : BaseReq
    {
        /// <summary>柜台编码</summary>
        public string CounterNo { get; set; }
    }
}
