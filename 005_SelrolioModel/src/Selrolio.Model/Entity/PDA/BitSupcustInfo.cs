namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 供应商客户表 pda_pr_get_supcust_info
    /// </summary>
    public class BitSupcustInfo
    {
    }
}
