/*
 * Carries one string value, cash_no, and nothing else.
 */
namespace Selrolio.Model.Erp.PDA
{
    //版本更新相关
    public class SsPrRegeditCash
    {
        public string cash_no { set; get; }
    }
}
