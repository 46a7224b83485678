namespace Selrolio.Model.Api
{
    /// <summary>
    /// 企业ID和门店号结构
    /// </summary>
    public class CustIdBranchNo
    {

        /// <summary>
        /// 企业ID
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchNo { get; set; }

    }
}
