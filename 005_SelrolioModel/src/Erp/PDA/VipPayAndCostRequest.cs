/*
 * Both nested requests are created on construction, so their members can be set without a null
 * check.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class VipPayAndCostRequest
    {
        public VipPayInfoRequest VipPayInfoRequest { get; set; } = new VipPayInfoRequest();

        public PosTSalessRequest PosTSalessRequest { get; set; } = new PosTSalessRequest();

        public string access_token { get; set; }
    }
}
