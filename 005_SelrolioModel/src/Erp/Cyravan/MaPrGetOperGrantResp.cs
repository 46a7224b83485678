/*
 * Pairs an operator id and a FuncId with a GrantString.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetOperGrantResp
    {
        public string OperId { get; set; }

        public string FuncId { get; set; }

        public string GrantString { get; set; }
    }
}
