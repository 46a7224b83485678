/*
 * Carries a customer id and a parameter string as a plain response.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class BindManageInfoForErpStartUpResponse
    {
        public string CustId { get; set; }

        public string Parm { get; set; }
    }
}
