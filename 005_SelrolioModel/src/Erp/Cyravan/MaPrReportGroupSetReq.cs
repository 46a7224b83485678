using System;

namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 报表集配置-获取报表集配置列表信息请求
    /// </summary>
    public class MaPrReportGroupSetReq:BaseReq
    {
        /// <summary>操作人编码</summary>
        public String OperId { get; set; }
    }
}
