namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 编辑客户请求参数
    /// </summary>
    public class MaPrUpdateCustomerInfoReq : BaseReq
    {
        /// <summary>客户编号</summary>
        public string CustId { get; set; }

        /// <summary>客户名称</summary>
        public string CustName { get; set; }

        /// <summary>批发价价格模式</summary>
        public string PifaPriceClass { get; set; }

        /// <summary>批发价折扣</summary>
        public string PifaPriceDiscount { get; set; }

        /// <summary>地址</summary>
        public string Address { get; set; }

        /// <summary>邮编</summary>
        public string Zip { get; set; }

        /// <summary>联系人</summary>
        public string LinkMan { get; set; }

        /// <summary>电话</summary>
        public string Tel { get; set; }

        /// <summary>传真</summary>
        public string Fax { get; set; }

        /// <summary>拼音简称</summary>
        public string Pystr { get; set; }

        /// <summary>订单员</summary>
        public string OrderMan { get; set; }
        
        /// <summary>区域</summary>
        public string RegionNo { get; set; }

        /// <summary>状态</summary>
        public string Status { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }

        /// <summary>授信额度</summary>
        public string CreditAmt { get; set; }
    }
}
