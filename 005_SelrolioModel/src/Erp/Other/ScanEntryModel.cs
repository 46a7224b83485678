/*
 * Scan entry input: object type, integer customer id, branch number, account name and password,
 * plus WxPhoto and OpenId strings.
 */
namespace Selrolio.Model.Erp.Other
{
    public class ScanEntryModel
    {
        public string ObjType { get; set; }
        public int CustId { get; set; }
        public string BranchNo { get; set; }
        public string AccountName { get; set; }
        public string Password { get; set; }
        public string WxPhoto { get; set; }
        public string OpenId { get; set; }
    }

}
