using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品门店价格分页下载结果
    /// </summary>
    public class BitItemPrice3
    {
        public List<BitItemPrice2> itemlist { get; set; }

        public int curpageindex { get; set; }

        public int curpagesize { get; set; }

        public int totalpage { get; set; }

        public int totalrecord { get; set; }
    }
}
