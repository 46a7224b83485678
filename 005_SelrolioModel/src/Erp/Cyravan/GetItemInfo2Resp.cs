/*
 * Holds three untyped item parts; callers must cast or convert each object.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class GetItemInfo2Resp
    {
        public object ItemInfo { get; set; }

        public object ItemSubnoList { get; set; }

        public object ItemUnitList { get; set; }
    }
}
