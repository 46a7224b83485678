namespace Selrolio.Model.Erp.PDA
{
    //会员交易状态相关
    public class VipPayRecordResponse
    {
        /// <summary>
        /// ret is text, so compare it with "3" or "2" rather than as a number.
        /// </summary>
        public string ret { set; get; }//交易状态 3成功 2处理中 其他异常
        public string msg { set; get; }//异常信息
    }
}
