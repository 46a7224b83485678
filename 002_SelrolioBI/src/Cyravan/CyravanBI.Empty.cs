using Selrolio.DI.Cyravan;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Sys;

namespace Selrolio.BI.Cyravan
{
    public partial class CyravanBI : BaseBI
    {
    }
}
