namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// Every grant is a single string. How several menus, branches or suppliers are packed into one
    /// is not defined here.
    /// </summary>
    public class YSOperGrant
    {
        /// <summary>
        /// 员工号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 员工姓名
        /// </summary>
        public string OperName { get; set; }

        /// <summary>
        ///状态
        /// </summary>
        public string OperStatus { get; set; }

        /// <summary>
        /// 角色
        /// </summary>
        public string JobRole { get; set; }
        /// <summary>
        /// 屏蔽价格权限
        /// </summary>
        public string ShieldPrice { get; set; }
        /// <summary>
        /// 员工菜单权限
        /// </summary>
        public string MenuGrant { get; set; }
        /// <summary>
        /// 员工机构权限
        /// </summary>
        public string BranchGrant { get; set; }
        /// <summary>
        /// 员工单品类型权限
        /// </summary>
        public string ItemClsGrant { get; set; }
        /// <summary>
        /// 员工部门权限
        /// </summary>
        public string DepGrant { get; set; }
        /// <summary>
        /// 员工供应商权限
        /// </summary>
        public string SupGrant { get; set; }
    }

    /// <summary>
    /// A separate type. YSOperGrant.ShieldPrice is a string, not an instance of this class, so the
    /// two are not linked.
    /// </summary>
    public class ShieldPrice
    {
        /// <summary>
        ///成本屏蔽权限
        /// </summary>
        public string CostpriceGrant { get; set; }

        /// <summary>
        ///批发屏蔽权限
        /// </summary>
        public string PfpriceGrant { get; set; }

        /// <summary>
        ///售价屏蔽权限
        /// </summary>
        public string PspriceGrant { get; set; }
    }

    /// <summary>
    /// Unlike YSOperGrant, all grants arrive as one OperGrant string, keyed by CustId and OperId.
    /// </summary>
    public class CustOperGrant
    {
        /// <summary>
        /// 客户编号
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 员工号
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 员工姓名
        /// </summary>
        public string OperName { get; set; }

        /// <summary>
        /// 员工权限
        /// </summary>
        public string OperGrant { get; set; }
    }
}
