/*
 * XML-bound settings that decide whether the upgrade writes a CustSys entry.
 */
namespace Selrolio.BI.Other
{
    public class CheckRolled
    {
        public string Rolled { get; set; }
        public string CompressCyravanSlowDuplx { get; set; }
        public string CloudApiQueryCount { get; set; }
    }
}
