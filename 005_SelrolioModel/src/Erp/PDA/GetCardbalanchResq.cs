/*
 * Returns a card number with its balance as a decimal amount.
 */
namespace Selrolio.Model.Erp.PDA
{
    public class GetCardbalanchResq
    {
        public decimal card_balance { get; set; }

        public string cardno { get; set; }
    }
}
