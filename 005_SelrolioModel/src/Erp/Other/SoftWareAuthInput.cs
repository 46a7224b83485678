/*
 * Software authorization input: string and integer customer ids, branch number and type,
 * middleware version, current date text and custTypeId.
 */
namespace Selrolio.Model.Erp.Other
{
    public class SoftWareAuthInput
    {
         public string OssCustId { get; set; }

         public int CustId { get; set; }

         public string BranchNo { get; set; }

         public string BranchType { get; set; }

         public string MiddlewareVersion { get; set; }
         public string CurrDate { get; set; }

         public string custTypeId { get; set; }
    }
}
