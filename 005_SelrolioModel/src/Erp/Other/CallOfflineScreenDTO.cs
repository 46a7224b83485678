namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// CustId is an int here, while other requests carry the customer number as text. BranchNos is
    /// a single string even though its name is plural.
    /// </summary>
    public class CallOfflineScreenDTO
    {
        /// <summary>
        /// Token
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 帐套ID
        /// </summary>
        public int CustId { get; set; }
        /// <summary>
        /// 统计方式
        /// </summary>
        public string GrantType { get; set; }
        /// <summary>
        /// 产品类型
        /// </summary>
        public int ProductType { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNos { get; set; }

    }
}
