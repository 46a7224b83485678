using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Selrolio.Lib.Helper;

namespace Selrolio.Lib.Utility
{
    /// <summary>
    /// 对象存储（OSS）上传：签名、下载源图片、PUT上传（appSettings：OSSBucketName、OSSEndpoint、OSSAccessKeyId、OSSAccessKeySecret）
    /// </summary>
    public static class OSSHelper
    {
        /// <summary>
        /// 存储空间名称
        /// </summary>
        public static string BucketName = ConfigurationManager.AppSettings["OSSBucketName"];

        /// <summary>
        /// 访问域名
        /// </summary>
        public static string Endpoint = ConfigurationManager.AppSettings["OSSEndpoint"];

        /// <summary>
        /// 访问密钥Id
        /// </summary>
        public static string AccessKeyId = ConfigurationManager.AppSettings["OSSAccessKeyId"];

        /// <summary>
        /// 访问密钥
        /// </summary>
        public static string AccessKeySecret = ConfigurationManager.AppSettings["OSSAccessKeySecret"];

        /// <summary>
        /// 当前GMT时间（请求头Date）
        /// </summary>
        public static string ToGMTString()
        {
            return DateTime.UtcNow.ToString("r");
        }

        /// <summary>
        /// HMAC-SHA1签名，Base64编码
        /// </summary>
        public static string HmacSha1Sign(string key, string data)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key ?? "")))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }

        /// <summary>
        /// 下载图片到本地路径
        /// </summary>
        public static bool DowloadImage(string url, string localPath)
        {
            try
            {
                FileHelper.CheckOrCreateDirectory(localPath);
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, localPath);
                }
                return true;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, "OSSHelper.DowloadImage", url + " " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// PUT上传文件，成功返回响应内容，失败返回null
        /// </summary>
        public static string HttpRequest(string url, byte[] data, string sign, string contentType, string date)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "PUT";
                request.ContentType = contentType;
                request.Date = DateTime.Parse(date).ToUniversalTime();
                request.Headers.Add("Authorization", "OSS " + AccessKeyId + ":" + sign);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, "OSSHelper.HttpRequest", url + " " + ex.Message);
                return null;
            }
        }
    }
}
