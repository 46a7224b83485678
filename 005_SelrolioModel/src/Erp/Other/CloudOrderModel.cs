/*
 * Request parameters for cloud order operations. OrderType names the kind of document, and the
 * remaining strings carry operator, year, page, item, voucher, password, remark and delivery
 * values. Every member is a plain string property, so any value not set stays null.
 */
namespace Selrolio.Model.Erp.Other
{
    public class CloudOrderModel
    {
        /// <summary>
        /// 订单类型,分为"cgdd","cgrk","pddd","pdrk","xsdd","xsth"订单，入库，单据，退货
        /// </summary>
        public string OrderType { get; set; }
        public string OperId { get; set; }
        public string Year { get; set; }
        public string Page { get; set; }
        public string ItemId { get; set; }
        public string ItemClsId { get; set; }
        public string ItemList { get; set; }
        public string Id { get; set; }
        public string VoucherId { get; set; }
        public string Pwd { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// 送货到店时间
        /// </summary>
        public string ArrivalTime { get; set; }
        /// <summary>
        /// 配送机构
        /// </summary>
        public string DeliveryBranchId { get; set; }
    }
}
