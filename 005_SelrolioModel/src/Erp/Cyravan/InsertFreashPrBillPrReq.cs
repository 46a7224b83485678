namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存物流单数据参数
    /// </summary>
    public class InsertFreashPrBillPrReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }
    }
}
