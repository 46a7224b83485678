namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 审批物流单参数
    /// </summary>
    public class UpdateFreashPrBillStatusReq : BaseReq
    {
        /// <summary>单据编号</summary>
        public string SheetNo { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }

        /// <summary>单据状态</summary>
        public string billstatus { get; set; }

        /// <summary>单据状态验证标识</summary>
        public string ApproveBill { get; set; }

        /// <summary>批量单号</summary>
        public string BillNos { get; set; }
    }
}
