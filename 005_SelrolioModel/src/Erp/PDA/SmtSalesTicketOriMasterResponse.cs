/*
 * Header of a sales ticket, with the amounts and flags kept as strings and only the two dates
 * typed as DateTime; every member is virtual.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 批发销售
    ///   (10)[*] 小票号
    ///   (10)    门店编号
    ///   (10)[*] 单据号（原销售小票号）
    ///   (10)[*] 客户档案(批发只有门店客户，此处应为门店编号)
    ///   (10)[*] 整单折扣
    ///   (18.5)  实收款
    ///   (18.5)  原始总金额
    ///   (18.5)  已支付金额
    ///   (10)    收款员
    ///   (18.5)[日期] 销售小票生成日期
    ///   (10)    国际总部复核操作员
    ///   (18.5)[日期] 国际总部复核日期
    ///   (10)    国际总部复核标志
    ///   (8)[*]  上传标志
    ///   (200)   备注
    /// </summary>
    public class SmtSalesTicketOriMasterResponse
    {
        public virtual string sheet_no { get; set; }
        public virtual string branch_no { get; set; }
        public virtual string voucher_no { get; set; }
        public virtual string cust_no { get; set; }
        /// <summary>
        /// discount and the amounts are strings, so callers must parse them before doing
        /// arithmetic.
        /// </summary>
        public virtual string discount { get; set; }
        public virtual string real_amt { get; set; }
        public virtual string total_amt { get; set; }
        public virtual string paid_amt { get; set; }
        public virtual string oper_id { get; set; }
        /// <summary>
        /// Unset dates read as DateTime.MinValue rather than null, since DateTime is not nullable
        /// here.
        /// </summary>
        public virtual DateTime oper_date { get; set; }
        public virtual string approve_oper { get; set; }
        public virtual DateTime approve_date { get; set; }
        public virtual string approve_flag { get; set; }
        /// <summary>
        /// （1已上传，5虚拟单已上传，初始值为 Null）HNTS
        /// </summary>
        public virtual string up_flag { get; set; }
        public virtual string memo { get; set; }
        /// <summary>
        /// Starts as an empty string, the only member with an initializer, so it is never null
        /// unless explicitly set to null.
        /// </summary>
        public virtual string sale_man { get; set; } = "";
    }
}
