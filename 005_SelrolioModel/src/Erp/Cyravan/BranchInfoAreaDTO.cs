namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 门店区域信息DTO
    /// </summary>
   public class BranchInfoAreaDTO
    {
        /// <summary>门店区域编号</summary>
       public string BranchAreaNo { get; set; }
    }
}
