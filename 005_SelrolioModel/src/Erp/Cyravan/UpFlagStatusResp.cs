namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// DWT订单状态
    /// </summary>
    public class UpFlagStatusResp
    {
        /// <summary>
        /// 上传标记
        /// </summary>
        public string UpFlag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
    }
}
