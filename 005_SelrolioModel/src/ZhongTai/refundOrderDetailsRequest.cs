namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台退货单明细
    /// </summary>
    public class refundOrderDetailsRequest
    {
        public decimal number { get; set; }
        public int payMoney { get; set; }
        public string upc { get; set; }
        public int scatType { get; set; }
    }
}
