namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 外卖订单明细
    /// </summary>
    public class wm_t_temp_detail
    {
        public string appFoodCode { get; set; }
        public string boxNum { get; set; }
        public string boxPrice { get; set; }
        public string cartId { get; set; }
        public string foodName { get; set; }
        public string foodProperty { get; set; }
        public string Id { get; set; }
        public string price { get; set; }
        public string Quantity { get; set; }
        public string Spec { get; set; }
        public string unit { get; set; }
    }
}
