/*
 * Extends CombinationReq with one integer order value, default 0.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class CombinationReq5 : CombinationReq
    {

        public int order { get; set; }
    }
}
