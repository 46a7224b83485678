using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Selrolio.Model.Erp.PDA
{
	/// <summary>
	/// Unlike the other requests, this one carries no access token; sig is its only signature
	/// field.
	/// </summary>
	public class ApiAccessTokenRequest
	{
		/// <summary>
		/// custid is a string here, while the other requests in this namespace declare it as int.
		/// </summary>
		public string custid{set;get;}//客户号
        public string branchno { set; get; }//门店编码
        public string imei { set; get; }//手机IMI
        public string userno { set; get; }//用户账号
        public string password { set; get; }//密码
        /// <summary>
        /// producttype is an int, so an unset value reads as 0, which is outside the listed 1 to 3.
        /// </summary>
        public int producttype { set; get; }//产品类别（1:OMP 2:PDA 3:PLUS）
        public string granttype { set; get; }//获取方式（auth: refresh:）    参数业务中不需要，统一取 auth值
        public string productmodel { set; get; }//要管理的产品,LDE EMS  暂时不需要参数
        public string sig { set; get; }//数据签名
	}
}
