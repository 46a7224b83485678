/*
 * Login status query for a user of a customer's product, with a device imei.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class UserLoginStatusRequest
    {
        public int custid { get; set; }

        public int producttype { get; set; }

        public string userno { get; set; }

        public string imei { get; set; }
    }
}
