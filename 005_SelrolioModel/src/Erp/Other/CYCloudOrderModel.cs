using System;

namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// OperDate and ValidityDate are nullable, so an unset date arrives as null rather than
    /// DateTime.MinValue. BeginDate and EndDate are plain strings and get no date check here.
    /// </summary>
    public class CYCloudOrderModel
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        public string OrderType { get; set; }
        /// <summary>
        /// 操作员账号
        /// </summary>
        public string OperId { get; set; }

        public string BranchOperId { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string VoucherId { get; set; }
        /// <summary>
        /// 单据序号(没有传值0,更新时VoucherId_id.得到数据/需要更新的条目)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 业务日期
        /// </summary>
        public DateTime? OperDate { get; set; }
        /// <summary>
        /// 单据有效期
        /// </summary>
        public DateTime? ValidityDate { get; set; }
        /// <summary>
        /// 审批标示
        /// </summary>
        public string ApproveFlag { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        /// <summary>
        /// 单品编号
        /// </summary>
        public string ItemId { get; set; }
        public string ItemName { get; set; }
        public string ItemClsId { get; set; }
        public string ItemList { get; set; }
        public string Year { get; set; }
        public string Page { get; set; }
        public string Pwd { get; set; }
        /// <summary>
        /// Nullable, so a missing deposit stays distinct from a deposit of 0.
        /// </summary>
        public decimal? DepositAmt { get; set; }
        /// <summary>
        /// 配送中心（客户编号）
        /// </summary>
        public string DCBranchId { get; set; }
        /// <summary>
        /// 盈亏模板
        /// </summary>
        public string YHTemplateId { get; set; }
    }
}
