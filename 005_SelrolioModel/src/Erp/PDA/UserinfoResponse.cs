/*
 * Returns only the user number of a user.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class UserinfoResponse
    {
        public string userno { get; set; }
    }
}
