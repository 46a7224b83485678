using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 一品多码分页下载结果
    /// </summary>
    public class BitItemBarcode3
    {
        public List<BitItemBarcode2> itemlist { get; set; }

        public int curpageindex { get; set; }

        public int curpagesize { get; set; }

        public int totalpage { get; set; }

        public int totalrecord { get; set; }
    }
}
