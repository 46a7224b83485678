/*
 * One branch entry of number and name, as listed in YsShopAllModel.DATA_1.
 */
namespace Selrolio.Model.Erp.Other
{
    public class YsShopItemModel
    {
       public string BranchNo { get; set; }
        public string BranchName { get; set; }
    }
}
