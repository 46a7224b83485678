namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 删除请求参数
    /// </summary>
    public class MaPrSheetDeleteReq : BaseReq
    {
        /// <summary>单据类型</summary>
        public string SheetType { get; set; }

        /// <summary>单据号</summary>
        public string SheetNo { get; set; }

        /// <summary>操作员编号</summary>
        public string OrperId { get; set; }
    }
}
