using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存物流调拨单明细参数
    /// </summary>
    public class InsertFreashPrBillPiDetailReq : BaseReq
    {
        /// <summary>明细列表</summary>
        public List<InsertFreashPrBillPiDetailReq1> DetailList { get; set; }
    }

    /// <summary>调拨单明细</summary>
    public class InsertFreashPrBillPiDetailReq1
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

        /// <summary>基本数量</summary>
        public int Count { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }

        /// <summary>实际称重总数量</summary>
        public string TotalNetQty { get; set; }
    }
}
