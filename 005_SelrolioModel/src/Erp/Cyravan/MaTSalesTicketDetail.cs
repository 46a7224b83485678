namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 小票表（明细）
    /// </summary>
    public class MaTSalesTicketDetail
    {
        /// <summary>流水编号</summary>
        public string FlowId { get; set; }

        /// <summary>单据号</summary>
        public string SheetNo { get; set; }

        /// <summary>展示品编号</summary>
        public string ItemId { get; set; }

        /// <summary>展示柜台号</summary>
        public string ItemSubno { get; set; }

        /// <summary>包装单位</summary>
        public string UnitNo { get; set; }

        /// <summary>包装换算率</summary>
        public string UnitFactor { get; set; }

        /// <summary>原价</summary>
        public string OriginalPrice { get; set; }

        /// <summary>原数量</summary>
        public string OriginalQty { get; set; }

        /// <summary>实价</summary>
        public string ActuralPrice { get; set; }

        /// <summary>实数量</summary>
        public string ActuralQty { get; set; }

        /// <summary>金额</summary>
        public string SubAmt { get; set; }

        /// <summary>原流水账号</summary>
        public string OldFlowId { get; set; }

        /// <summary>生产日期</summary>
        public string ProductDate { get; set; }

        /// <summary>实际单价</summary>
        public string SalePrice { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }

        /// <summary>批发价格模式(盒内装支数)</summary>
        public string PsSpec { get; set; }

        /// <summary>支数</summary>
        public string Pcs { get; set; }

        /// <summary>效期</summary>
        public string ValidDate { get; set; }

        /// <summary>批发价系数(盒内装支数)</summary>
        public string PfFactor { get; set; }
    }
}
