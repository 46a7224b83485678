using Selrolio.Model;

namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// Shares most members with CYCloudOrderModel, but OperDate and ValidityDate are strings here,
    /// not DateTime?. Copying between the two therefore needs an explicit parse or format.
    /// CurrentPage and PageSize default to 0 when not sent.
    /// </summary>
    public class MPCloudOrderModel
    {
        /// <summary>
        /// 页面名称
        /// </summary>
        public string PageName { get; set; }
        /// <summary>
        /// 单据类型
        /// </summary>
        public string SheetType { get; set; }
        /// <summary>
        /// 提取类型(1、严格DefaultSupplyId 2、推荐)
        /// </summary>
        public string GetType { get; set; }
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
        public string OperDate { get; set; }
        /// <summary>
        /// 单据有效期
        /// </summary>
        public string ValidityDate { get; set; }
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
        /// Nullable as on CYCloudOrderModel, so no deposit stays null rather than 0.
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

        /// <summary>
        /// SupplierId and PQTemplateId are plain text with no format rule in this type.
        /// </summary>
        public string SupplierId { get; set; }

        public string PQTemplateId { get; set; }

        /// <summary>
        /// (执行)功能权限ID串
        /// </summary>
        public string FunctionIdList { get; set; }

        /// <summary>
        /// (执行)货架ID
        /// </summary>
        public string ShelfId { get; set; }

        /// <summary>
        /// (条件)保存标致(存库：N需审批  P保存 S送审 ； 取库：PU送审  U审批)
        /// </summary>
        public string SaveFlag { get; set; }

        /// <summary>
        /// (分页)当前页码
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// (分页)每页显示数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// (分页模糊查询)关键字
        /// </summary>
        public string SearchText { get; set; }
    }
}
