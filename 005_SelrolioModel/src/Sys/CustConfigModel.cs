using System.Collections.Generic;

namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 客户配置（CustConfig/CustConfig.json）
    /// </summary>
    public class CustConfigModel
    {
        /// <summary>
        /// 门店配置
        /// </summary>
        public List<CustConfigBrsModel> CustConfigBrs { get; set; }

        /// <summary>
        /// 客户号
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 客户名称
        /// </summary>
        public string CustName { get; set; }

        /// <summary>
        /// 机构号
        /// </summary>
        public string OrganNo { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 产品扩展编码
        /// </summary>
        public string ProductCodeExt { get; set; }

        /// <summary>
        /// 令牌
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        public string Contacter { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string Mobile { get; set; }
    }
}
