namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 数据DTO
    /// </summary>
    public class FreashPrBillWaveReq : BaseReq
    {
        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }

        /// <summary>波次名称</summary>
        public string WaveName { get; set; }

        /// <summary>备注</summary>
        public string Memo { get; set; }

        /// <summary>商品大类ID集合</summary>
        public string ItemClsnos { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>商品编号</summary>
        public string ItemId { get; set; }

        /// <summary>单据状态</summary>
        public string billstatus { get; set; }
    }
}
