namespace Selrolio.Model.Api
{
    /// <summary>
    /// 支付账户Code实体
    /// </summary>
    public class PayAccountCode
    {
        /// <summary>
        /// 支付编码账户ID
        /// </summary>
        public int PayAccountCodeId { get; set; }
        /// <summary>
        /// 租户ID
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 门店代码
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }
        /// <summary>
        /// 支付账户设置ID
        /// </summary>
        public int PayAccountSetId { get; set; }
        /// <summary>
        /// 收银员
        /// </summary>
        public string CashierNo { get; set; }
        /// <summary>
        /// 收银员姓名
        /// </summary>
        public string CashierName { get; set; }
        /// <summary>
        /// 机号
        /// </summary>
        public string CashNo { get; set; }

        /// <summary>
        /// 门店拼购优惠默认开关标识
        /// </summary>
        public string ShopPingBagSwitch { get; set; }

        /// <summary>
        /// ZZG返回拆分地址时，是否进行销售上传更新校验标识
        /// </summary>
        public string ZzgFhCheckSwitch { get; set; }

        /// <summary>
        /// 联动版开关(0：非联动 1：联动)
        /// </summary>
        public int LinkingFLag { get; set; }
    }
}
