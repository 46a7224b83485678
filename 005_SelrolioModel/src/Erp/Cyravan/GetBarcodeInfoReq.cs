namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取条码信息参数
    /// </summary>
    public class GetBarcodeInfoReq : BaseReq
    {
        /// <summary>条码</summary>
        public string Barcode { get; set; }

        /// <summary>超低密码</summary>
        public string Pwd { get; set; }
    }
}
