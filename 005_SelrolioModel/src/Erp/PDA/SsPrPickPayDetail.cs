/*
 * Holds one payment line of a pickup sale; every value, including the amount, is a string.
 */
namespace Selrolio.Model.Erp.PDA
{
    //提货相关
    public class SsPrPickPayDetail
    {
        public string flow_no { set; get; }
        public string pay_amt { set; get; }
        public string trade_no { set; get; }
        public string pay_way { set; get; }
        public string free_flag { set; get; }
    }
}
