/*
 * Same shape as ItemPriceReq, but its itemlist holds CombinationReq5 entries, each carrying an
 * extra order number.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    public class ItemPriceReq2
    {
        public string access_token { get; set; }
        public string branchno { get; set; }
        public string vipno { get; set; }
        //必须方法为得到属性值,不然返回空链表!
        public List<CombinationReq5> itemlist { get; set; } = new List<CombinationReq5>();



    }
}
