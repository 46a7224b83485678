/*
 * One item class node with its number, name, level and ItemClsParentNo.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetItemclsListResp
    {
        public string ItemClsNo { get; set; }

        public string ItemClsName { get; set; }

        public string ItemClsLevel { get; set; }

        public string ItemClsParentNo { get; set; }
    }
}
