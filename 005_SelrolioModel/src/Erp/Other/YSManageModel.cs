/*
 * Management query parameters: data type, customer id, search key, paging numbers, account id,
 * branch number and password.
 */
namespace Selrolio.Model.Erp.Other
{
   public class YSManageModel
    {
        public string DataType { get; set; }
       public int CustId { get; set; }
       public string Key { get; set; }
       public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public int AccountId { get; set; }
        public string Branch_no { get; set; }
        public string Password { get; set; }

    }
}
