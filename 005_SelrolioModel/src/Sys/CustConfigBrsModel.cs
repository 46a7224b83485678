using Newtonsoft.Json;

namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 客户门店配置
    /// </summary>
    public class CustConfigBrsModel
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// 门店类型
        /// </summary>
        public string BranchType { get; set; }

        /// <summary>
        /// 门店电话
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 门店地址
        /// </summary>
        public string ShopAddress { get; set; }

        /// <summary>
        /// 门店描述
        /// </summary>
        public string BranchDescription { get; set; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// ERP数据库连接字符串
        /// </summary>
        public string SqlConStr { get; set; }

        /// <summary>
        /// 门店设置（CustConfig/CustSet.json）
        /// </summary>
        [JsonIgnore]
        public CustSetModel CustSet { get; set; }

        /// <summary>
        /// 门店系统参数（CustConfig/CustSys.json）
        /// </summary>
        [JsonIgnore]
        public CustSysModel CustSys { get; set; }
    }
}
