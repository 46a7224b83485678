/*
 * Result of a POS VIP lookup: Ret and Msg, then card number, name, CardJf, TypeNo, TypeNam and
 * phone, all as strings.
 */
namespace Selrolio.Model.Erp.Cyravan
{
    public class MaPrGetPosVipDetailResp
    {
        public string Ret { get; set; }

        public string Msg { get; set; }

        public string CardNo { get; set; }

        public string CardName { get; set; }

        public string CardJf { get; set; }

        public string TypeNo { get; set; }

        public string TypeNam { get; set; }

        public string TelNo { get; set; }
    }
}
