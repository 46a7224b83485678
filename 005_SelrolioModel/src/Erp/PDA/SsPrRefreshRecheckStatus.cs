namespace Selrolio.Model.Erp.PDA
{
    //状态校验相关
    public class SsPrRefreshRecheckStatus
    {
        /// <summary>
        /// ret is a string code, so checks compare text such as "1", not a number.
        /// </summary>
        public string ret { set; get; }//验证状态 0异常 1正常
        public string msg { set; get; }//异常信息
    }
}
