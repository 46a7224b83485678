namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取商品大类列表2请求
    /// </summary>
   public  class GetItemClsList2Req:BaseReq
    {
        /// <summary>操作员</summary>
        public string OperId { get; set; }
    }
}
