namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取采购单数据参数
    /// </summary>
    public class GetFreashPrBillPurchaseBillReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>物流单状态</summary>
        public string PrStatus { get; set; }

        /// <summary>称重单状态</summary>
        public string ReStatus { get; set; }

        /// <summary>商品编码</summary>
        public string ItemNo { get; set; }

        /// <summary>商品大类编码</summary>
        public string ItemClsno { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }

        /// <summary>异常单列表</summary>
        public string CollectNo { get; set; }
    }
}
