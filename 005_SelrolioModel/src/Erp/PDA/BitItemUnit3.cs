using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 商品单位分页下载结果
    /// </summary>
    public class BitItemUnit3
    {
        public List<BitItemUnit2> itemlist { get; set; }

        public int curpageindex { get; set; }

        public int curpagesize { get; set; }

        public int totalpage { get; set; }

        public int totalrecord { get; set; }
    }
}
