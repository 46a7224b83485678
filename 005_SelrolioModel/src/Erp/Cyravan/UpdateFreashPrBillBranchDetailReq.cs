using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 更新物流调拨单明细参数
    /// </summary>
    public class UpdateFreashPrBillBranchDetailReq : BaseReq
    {
        /// <summary>明细列表</summary>
        public List<UpdateFreashPrBillBranchDetailReq1> DetailList { get; set; }
    }

    /// <summary>门店明细</summary>
    public class UpdateFreashPrBillBranchDetailReq1
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>配送数量</summary>
        public string DistributeQty { get; set; }

        /// <summary>实际配送数量</summary>
        public decimal DeliverQty { get; set; }

        /// <summary>基本数量</summary>
        public int Count { get; set; }

        /// <summary>流水账号</summary>
        public int FlowId { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }

        /// <summary>支数</summary>
        public decimal Pcs { get; set; }

        /// <summary>单据状态</summary>
        public string billstatus { get; set; }

        /// <summary>批发价</summary>
        public string PsPrice { get; set; }

        /// <summary>扣重</summary>
        public decimal TareQty { get; set; }

        /// <summary>毛重</summary>
        public decimal WeightQty { get; set; }

        /// <summary>批发标识</summary>
        public int CustFlag { get; set; }
    }
}
