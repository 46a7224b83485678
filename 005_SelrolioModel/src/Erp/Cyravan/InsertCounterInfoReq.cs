namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 新增柜组请求
    /// </summary>
    public class InsertCounterInfoReq : BaseReq
    {
        public string CounterItem { get; set; }
        public string CounterManager { get; set; }
        public string CounterName { get; set; }
        public string CounterNo { get; set; }
        public string CounterOperator { get; set; }
        public string CounterTel { get; set; }
        public string XddBranchNo { get; set; }
    }
}
