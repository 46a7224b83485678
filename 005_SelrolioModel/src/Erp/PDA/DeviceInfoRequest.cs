using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Cryptography;
namespace Selrolio.Model.Erp.PDA
{
    /// <summary>
    /// 手机信息实体请求实体
    /// </summary>
	public class DeviceInfoRequest
	{
        /// <summary>
        /// 手机IMEI码
        /// </summary>
        public string imei { set; get; }

        /// <summary>
        /// 手机型号
        /// </summary>
        public string phonemodel { set; get; }

        /// <summary>
        /// 屏幕大小
        /// </summary>
        public string screensize { set; get; }

        /// <summary>
        /// app版本
        /// </summary>
        public string appversion { set; get; }

        /// <summary>
        /// 手机操作系统版本
        /// </summary>
        public string systemversion { set; get; }

        /// <summary>
        /// 身份认证码
        /// </summary>
        [DataDesc("", "", "身份认证码")]
        public string access_token { set; get; }//身份认证码

        /// <summary>
        /// 签名
        /// </summary>
        [DataDesc("", "", "签名")]
        public string sig { set; get; }
	}

    /// <summary>
    /// 设备信息
    /// </summary>
    public class EquipmentDTO
    {
        /// <summary>
        /// EquipmentDTO holds the same five device fields as DeviceInfoRequest, in PascalCase and
        /// without the token or signature. Copying between the two is field by field, for example
        /// imei to IMEI.
        /// </summary>
        public string IMEI { get; set; }
        public string PhoneModel { get; set; }
        public string ScreenSize { get; set; }
        public string AppVersion { get; set; }
        public string SystemVersion { get; set; }
    }
}
