namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 设备机器码 deviceinfo
    /// </summary>
    public class DeviceImei
    {
        public string IMEI { get; set; }

        public string BranchNo { get; set; }

        public string CustId { get; set; }

        public string ProductCode { get; set; }

        public string ProductCodeForPDA { get; set; }

        public string productIdExt { get; set; }
    }
}
