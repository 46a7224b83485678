/*
 * Pairs an operator id with the operator's display name.
 */
namespace Selrolio.Model.Erp.Other
{
    public class OperInfo
    {
        public string OperId{get;set;}
        public string OperName{get;set;}
    }
}
