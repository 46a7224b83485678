using Newtonsoft.Json;

namespace Selrolio.Model.Baidu
{
    /// <summary>
    /// 百度地址逆解析实体
    /// </summary>
    public class BMapLocationModel
    {
        /// <summary>
        /// 标准地址
        /// </summary>
        public string address { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public BMapContentModel content { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string status { get; set; }
    }

    /// <summary>
    /// 百度地址详细实体
    /// </summary>
    public class BMapContentModel
    {
        /// <summary>
        /// 详细地址
        /// </summary>
        public string address { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public BMapAddressDetailModel address_detail { get; set; }

        /// <summary>
        /// 经纬度
        /// </summary>
        public BMapPointModel point { get; set; }
    }

    /// <summary>
    /// 百度地址详细实体
    /// </summary>
    public class BMapAddressDetailModel
    {
        /// <summary>
        /// 城市
        /// </summary>
        public string city { get; set; }
        /// <summary>
        /// 城市编码
        /// </summary>
        public string city_code { get; set; }
        /// <summary>
        /// 区县
        /// </summary>
        public string district { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        public string province { get; set; }
        /// <summary>
        /// 街道
        /// </summary>
        public string street { get; set; }
        /// <summary>
        /// 门牌
        /// </summary>
        public string street_number { get; set; }
    }

    /// <summary>
    /// 百度实体
    /// </summary>
    public class BMapPointModel
    {
        /// <summary>
        /// 纬度
        /// </summary>
        public decimal x { get; set; }
        /// <summary>
        /// 经度
        /// </summary>
        public decimal y { get; set; }


    }


}
