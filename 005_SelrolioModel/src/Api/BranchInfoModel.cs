namespace Selrolio.Model.Api
{
    /// <summary>
    ///  门店信息实体类
    /// </summary>
    public class BranchInfoModel
    {
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 门店类型
        /// </summary>
        public string BranchType { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string ContactPhone { get; set; }

        /// <summary>
        /// 门店地址
        /// </summary>
        public string BranchAddress { get; set; }

        /// <summary>
        /// 门店说明
        /// </summary>
        public string BranchDescription { get; set; }

        /// <summary>
        /// ERP 门店类型
        /// </summary>
        public string ErpBranchType { get; set; }
        /// <summary>
        /// 机构状态更新方水
        /// </summary>
        public int BranchStatus { get; set; }
    }
}
