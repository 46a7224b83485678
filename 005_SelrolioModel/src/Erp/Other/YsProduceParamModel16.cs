/*
 * Holds a ProName string and a Parms string, with no processing.
 */
namespace Selrolio.Model.Erp.Other
{
    public class YsProduceParamModel16
    {
        public string ProName { get; set; }

        public string Parms { get; set; }
    }
}
