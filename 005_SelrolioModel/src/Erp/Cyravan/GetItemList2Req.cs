namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取商品列表2请求
    /// </summary>
    public class GetItemList2Req : BaseReq
    {
        /// <summary>商品大类编码</summary>
        public string ItemClsNo { get; set; }

        /// <summary>货号/条码/热词/商品名称</summary>
        public string SeacharData { get; set; }

        /// <summary>第几页 查询为：(PageIndex*PageSize)+1</summary>
        public int PageIndex { get; set; }

        /// <summary>每页显示条数PageSize</summary>
        public int PageSize { get; set; }

        /// <summary>当前门店编码</summary>
        public string BranchNo { get; set; }

        /// <summary>操作员</summary>
        public string OperId { get; set; }
    }
}
