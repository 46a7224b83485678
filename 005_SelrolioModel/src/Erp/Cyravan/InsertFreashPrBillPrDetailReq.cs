using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存物流单明细参数
    /// </summary>
    public class InsertFreashPrBillPrDetailReq : BaseReq
    {
        /// <summary>明细列表</summary>
        public List<InsertFreashPrBillPrDetailReq1> DetailList { get; set; }
    }

    /// <summary>物流单明细</summary>
    public class InsertFreashPrBillPrDetailReq1
    {
        /// <summary>流水账号</summary>
        public int FlowId { get; set; }

        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>供应商编码</summary>
        public string SupNo { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>支数</summary>
        public decimal Pcs { get; set; }

        /// <summary>毛重</summary>
        public decimal WeightQty { get; set; }

        /// <summary>扣重</summary>
        public decimal TareQty { get; set; }

        /// <summary>实际称重</summary>
        public decimal NetQty { get; set; }

        /// <summary>实际成本价</summary>
        public decimal ActuralPrice { get; set; }

        /// <summary>小计</summary>
        public decimal SubAmt { get; set; }

        /// <summary>基本数量</summary>
        public int Count { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>物流单状态</summary>
        public string PrStatus { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }

        /// <summary>推荐订货总数量</summary>
        public string IndustryAmt { get; set; }

        /// <summary>实际称重总数量</summary>
        public string TotalNetQty { get; set; }

        /// <summary>修改前的供应商编码</summary>
        public string OldSupNo { get; set; }
    }
}
