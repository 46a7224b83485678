/*
 * Online status query keyed by customer id and product type, both ints.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class UserOnlineStatusRequest1
    {
        public int custid { get; set; }

        /// <summary>
        /// 产品类型
        /// </summary>
        public int producttype { get; set; }
    }
}
