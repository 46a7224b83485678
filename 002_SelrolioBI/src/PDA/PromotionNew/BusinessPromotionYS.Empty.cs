using Selrolio.Model.Erp;
using Selrolio.DI.PDA;
using Selrolio.Lib;

namespace Selrolio.BI.PDA.PromotionNew
{
    public partial class BusinessPromotionYS
    {
    }

}
