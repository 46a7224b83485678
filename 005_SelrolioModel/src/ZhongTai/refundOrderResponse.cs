namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台退货单上传返回
    /// </summary>
    public class refundOrderResponse
    {
        public int returnIntegration { get; set; }
        public int curScore { get; set; }
    }
}
