namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 收银机注册请求
    /// </summary>
    public class MaPrRegeditCashReq:BaseReq
    {
        /// <summary>IMEI</summary>
        public string IMEI { get; set; }
    }
}
