namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销减现信息
    /// </summary>
    public class reducecash
    {
        public string pay_way { get; set; }
        public string sell_way { get; set; }
        public string coin_no { get; set; }
        public decimal coin_rate { get; set; }
        public decimal pay_amount { get; set; }
        public string spec_flag { get; set; }
        public string spec_flowid { get; set; }
        public string ReduceApplyItemSubNos { get; set; }
    }
}
