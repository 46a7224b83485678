using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品信息分页下载结果
    /// </summary>
    public class BitItemInfo3
    {
        public List<BitItemInfo2> itemlist { get; set; }

        public int curpageindex { get; set; }

        public int curpagesize { get; set; }

        public int totalpage { get; set; }

        public int totalrecord { get; set; }
    }
}
