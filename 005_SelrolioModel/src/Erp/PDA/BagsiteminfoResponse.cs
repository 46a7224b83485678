using System.Collections.Generic;
using Selrolio.Model.Erp.Cyravan;

namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 购物袋商品信息
    /// </summary>
    public class BagsiteminfoResponse
    {
        public List<bagsiteminfo> BagsiteminfoList { get; set; }

        public int AllCount { get; set; }
    }
}
