using System.Collections.Generic;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 商品打印请求
    /// </summary>
    public class MaPrItemPrintReq : BaseReq
    {
        /// <summary>流水单号</summary>
        public string FlowId { set; get; }

        /// <summary>门店编码</summary>
        public string BranchNo { set; get; }

        /// <summary>单据编号</summary>
        public string SheetNo { set; get; }

        /// <summary>Items</summary>
        public  List<Items> Items { get; set; } = new List<Items>();

        /// <summary>ItemJsonStr</summary>
        public string ItemJsonStr { get; set; }
    }

    /// <summary>Items</summary>
    public class Items
    {
        /// <summary>商品编码</summary>
        public string ItemId { set; get; }

        /// <summary>展示柜台</summary>
        public string ItemSubno { set; get; }
    }
}
