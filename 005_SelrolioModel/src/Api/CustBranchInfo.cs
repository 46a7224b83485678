using Selrolio.Model.Sys;
using System.Collections.Generic;

namespace Selrolio.Model.Api
{
    /// <summary>
    /// 门店企业机构信息组合实体类
    /// </summary>
    public class CustBranchInfo
    {
        /// <summary>
        /// 门店实体
        /// </summary>
        public BranchInfo BranchInfo { get; set; }

        /// <summary>
        /// 企业实体
        /// </summary>
        public CustInfo CustInfo { get; set; }

        /// <summary>
        /// 企业功能权限信息
        /// </summary>
        public List<GetApplicationFuncInfoResponse> CustFuncinfo { get; set; } 

        /// <summary>
        /// 是否联网
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// 操作3方源
        /// </summary>
        public string OperSource { get; set; }
    }
}
