namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 区域表 pda_pr_get_region
    /// </summary>
    public class BitRegionInfo
    {
    }
}
