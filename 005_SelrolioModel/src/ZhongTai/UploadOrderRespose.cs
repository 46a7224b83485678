namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台上传订单返回
    /// </summary>
    public class UploadOrderRespose
    {
        public int integral { get; set; }
        public int totalIntegral { get; set; }
        public int deservedIntegral { get; set; }
        public string overIntegralLimit { get; set; }
    }
}
