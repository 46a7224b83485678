namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 门店信息 bit_branch_info
    /// </summary>
    public class BitBranchInfo
    {
        public string branch_no { get; set; }

        public string branch_name { get; set; }
    }
}
