namespace Selrolio.Model.Api
{
    /// <summary>
    ///  查询Bagsiteminfo列表的请求参数
    /// </summary>
    public class QueryBagsiteminfoRequest
    {
        /// <summary>
        /// CustID
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 机构编码 
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 每页记录数
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public int PageNum { get; set; }
    }
}
