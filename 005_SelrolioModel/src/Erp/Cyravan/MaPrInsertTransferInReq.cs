using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 调货入库
    /// </summary>
   public class MaPrInsertTransferInReq:BaseReq
    {
       /// <summary>主单表</summary>
       public MaTTransferInMasterReq Master { set; get; }

       /// <summary>明细表</summary>
       public List<MaTTransferInDetailReq> Detail { set; get; }
    }

    /// <summary>
    /// 门店调货（主表）
    /// </summary>
    public class MaTTransferInMasterReq
    {
        /// <summary>
        /// 单据号
        /// </summary>
        public string SheetNo { set; get; }

        /// <summary>
        /// 门店
        /// </summary>
        public string BranchId { set; get; }

        /// <summary>
        /// 数据库门店名称
        /// </summary>
        public string BranchIdDb { get; set; }

        /// <summary>
        /// 单据编号
        /// </summary>
        public string VoucherNo { set; get; }

        /// <summary>
        /// 客户ID
        /// </summary>
        public string CustNo { set; get; }

        /// <summary>
        /// 供应商编号
        /// </summary>
        public string SupNo { set; get; }

        /// <summary>
        /// 订单类别
        /// </summary>
        public string OrderType { set; get; }

        /// <summary>
        /// 折扣率
        /// </summary>
        public string Discount { set; get; }

        /// <summary>
        /// 实际收款
        /// </summary>
        public string RealAmt { set; get; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public string PaidAmt { set; get; }

        /// <summary>
        /// 操作人编号
        /// </summary>
        public string OperId { set; get; }

        /// <summary>
        /// 创建日期字符串
        /// </summary>
        public string OperDate { set; get; }

        /// <summary>
        /// 接单人
        /// </summary>
        public string OrderMan { set; get; }

        /// <summary>
        /// 合计金额
        /// </summary>
        public string TotalAmt { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { set; get; }

        /// <summary>
        /// 抹零标志
        /// </summary>
        public string UpFlag { get; set; }

        /// <summary>
        /// 调货单调出方的单据号
        /// </summary>
        public string TransNo { get; set; }
    }

    /// <summary>
    /// 门店调货（明细表）
    /// </summary>
    public class MaTTransferInDetailReq
    {
        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowId { set; get; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string SheetNo { set; get; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemId { set; get; }

        /// <summary>
        /// 展示柜台
        /// </summary>
        public string ItemSubno { set; get; }

        /// <summary>
        /// 包装单位
        /// </summary>
        public string UnitNo { set; get; }

        /// <summary>
        /// 包装换算率
        /// </summary>
        public string UnitFactor { set; get; }

        /// <summary>
        /// 原价
        /// </summary>
        public string OriginalPrice { set; get; }

        /// <summary>
        /// 原数量
        /// </summary>
        public string OriginalQty { set; get; }

        /// <summary>
        /// 实际售价
        /// </summary>
        public string ActuralPrice { set; get; }

        /// <summary>
        /// 实际数量
        /// </summary>
        public string ActuralQty { set; get; }

        /// <summary>
        /// 金额
        /// </summary>
        public string SubAmt { set; get; }

        /// <summary>
        /// 原流水账号
        /// </summary>
        public string OldFlowId { set; get; }

        /// <summary>
        /// 生产日期
        /// </summary>
        public string ProductDate { set; get; }

        /// <summary>
        /// 实际单价
        /// </summary>
        public string SalePrice { set; get; }
    }
}
