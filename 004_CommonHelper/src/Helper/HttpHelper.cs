using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// HTTP请求帮助类：JSON请求体，失败时记录日志并返回false（Item2为错误信息或默认值），不抛异常
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// JSON请求的Content-Type
        /// </summary>
        private const string JsonContentType = "application/json;charset={0}";

        #region POST
        /// <summary>
        /// POST提交JSON字符串
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="data">JSON字符串</param>
        /// <param name="encoding">请求和响应的字符编码</param>
        /// <param name="headers">附加请求头</param>
        /// <returns>Item1是否成功；Item2成功时为响应内容，失败时为错误信息</returns>
        public static Tuple<bool, string> PostHttp(SysLogChannel channel, string url, string data, string encoding = "UTF-8", Dictionary<string, string> headers = null)
        {
            try
            {
                Encoding enc = GetEncoding(encoding);
                return Request(channel, "POST", url, enc.GetBytes(data ?? string.Empty), string.Format(JsonContentType, enc.WebName), enc, headers, false);
            }
            catch (Exception ex)
            {
                return Fail(channel, "PostHttp", url, ex);
            }
        }

        /// <summary>
        /// POST提交对象（字符串视为已序列化的JSON，其他对象序列化为JSON），响应JSON反序列化为T
        /// </summary>
        /// <typeparam name="T">响应类型</typeparam>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="data">请求对象或JSON字符串</param>
        /// <param name="headers">附加请求头</param>
        /// <returns>Item1是否成功；Item2为响应对象，失败时为默认值</returns>
        public static Tuple<bool, T> PostHttp<T>(SysLogChannel channel, string url, object data, Dictionary<string, string> headers = null)
        {
            Tuple<bool, string> response = PostHttp(channel, url, ToJson(data), "UTF-8", headers);
            return ToResult<T>(channel, "PostHttp", url, response);
        }

        /// <summary>
        /// POST提交JSON字符串，请求头带token（商户号#门店号）
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="data">JSON字符串</param>
        /// <returns>Item1是否成功；Item2成功时为响应内容，失败时为错误信息</returns>
        public static Tuple<bool, string> PostHttpWithToken(SysLogChannel channel, string url, string data)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("token", channel?.Channel ?? string.Empty);
            return PostHttp(channel, url, data, "UTF-8", headers);
        }

        /// <summary>
        /// POST提交对象（序列化为JSON），返回响应字符串
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="data">请求对象</param>
        /// <returns>Item1是否成功；Item2成功时为响应内容，失败时为错误信息</returns>
        public static Tuple<bool, string> PostHttpStr(SysLogChannel channel, string url, object data)
        {
            return PostHttp(channel, url, ToJson(data), "UTF-8", null);
        }

        /// <summary>
        /// POST提交GZip压缩的JSON字符串（Content-Encoding: gzip），用于大数据量上传
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="data">JSON字符串</param>
        /// <param name="encoding">请求和响应的字符编码</param>
        /// <returns>Item1是否成功；Item2成功时为响应内容，失败时为错误信息</returns>
        public static Tuple<bool, string> CompressedPostHttp(SysLogChannel channel, string url, string data, string encoding = "UTF-8")
        {
            try
            {
                Encoding enc = GetEncoding(encoding);
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress, true))
                    {
                        byte[] raw = enc.GetBytes(data ?? string.Empty);
                        gzip.Write(raw, 0, raw.Length);
                    }
                    body = ms.ToArray();
                }
                return Request(channel, "POST", url, body, string.Format(JsonContentType, enc.WebName), enc, null, true);
            }
            catch (Exception ex)
            {
                return Fail(channel, "CompressedPostHttp", url, ex);
            }
        }
        #endregion POST

        #region GET
        /// <summary>
        /// GET请求
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="encoding">响应的字符编码</param>
        /// <returns>Item1是否成功；Item2成功时为响应内容，失败时为错误信息</returns>
        public static Tuple<bool, string> GetHttp(string url, string encoding = "UTF-8")
        {
            try
            {
                return Request(null, "GET", url, null, null, GetEncoding(encoding), null, false);
            }
            catch (Exception ex)
            {
                return Fail(null, "GetHttp", url, ex);
            }
        }

        /// <summary>
        /// GET请求，参数拼接到地址
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="parameters">查询参数</param>
        /// <returns>Item1是否成功；Item2成功时为响应内容，失败时为错误信息</returns>
        public static Tuple<bool, string> GetHttpStr(SysLogChannel channel, string url, Dictionary<string, string> parameters)
        {
            try
            {
                return Request(channel, "GET", AppendQuery(url, parameters), null, null, Encoding.UTF8, null, false);
            }
            catch (Exception ex)
            {
                return Fail(channel, "GetHttpStr", url, ex);
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="url">地址</param>
        /// <param name="path">保存路径（目录不存在时创建，文件存在时覆盖）</param>
        /// <returns>是否成功</returns>
        public static bool HttpDownload(SysLogChannel channel, string url, string path)
        {
            string tempPath = path + ".download";
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                HttpWebRequest request = CreateRequest("GET", url, null);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (FileStream fs = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                {
                    stream.CopyTo(fs);
                }
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(tempPath, path);
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    if (File.Exists(tempPath))
                    {
                        File.Delete(tempPath);
                    }
                }
                catch (Exception)
                {
                }
                Fail(channel, "HttpDownload", url, ex);
                return false;
            }
        }
        #endregion GET

        #region 上传
        /// <summary>
        /// 以multipart/form-data上传文件流从当前位置起的size个字节（字段名file），并附带表单参数，响应JSON反序列化为T
        /// </summary>
        /// <typeparam name="T">响应类型</typeparam>
        /// <param name="channel">日志通道</param>
        /// <param name="stream">文件流（已定位到分片开始处）</param>
        /// <param name="url">地址</param>
        /// <param name="size">上传字节数</param>
        /// <param name="parameters">表单参数</param>
        /// <returns>Item1是否成功；Item2为响应对象，失败时为默认值</returns>
        public static Tuple<bool, T> UpLoadFile<T>(SysLogChannel channel, Stream stream, string url, long size, Dictionary<string, string> parameters)
        {
            Tuple<bool, string> response;
            try
            {
                string boundary = "----SelrolioBoundary" + DateTime.Now.Ticks.ToString("x");
                string fileName = stream is FileStream ? Path.GetFileName(((FileStream)stream).Name) : "file";
                Encoding enc = Encoding.UTF8;
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    StringBuilder head = new StringBuilder();
                    if (parameters != null)
                    {
                        foreach (KeyValuePair<string, string> item in parameters)
                        {
                            head.Append("--").Append(boundary).Append("\r\n");
                            head.Append("Content-Disposition: form-data; name=\"").Append(item.Key).Append("\"\r\n\r\n");
                            head.Append(item.Value).Append("\r\n");
                        }
                    }
                    head.Append("--").Append(boundary).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"file\"; filename=\"").Append(fileName).Append("\"\r\n");
                    head.Append("Content-Type: application/octet-stream\r\n\r\n");
                    byte[] headBytes = enc.GetBytes(head.ToString());
                    ms.Write(headBytes, 0, headBytes.Length);

                    byte[] buffer = new byte[81920];
                    long left = size;
                    while (left > 0)
                    {
                        int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                        if (read <= 0)
                        {
                            break;
                        }
                        ms.Write(buffer, 0, read);
                        left -= read;
                    }

                    byte[] tailBytes = enc.GetBytes("\r\n--" + boundary + "--\r\n");
                    ms.Write(tailBytes, 0, tailBytes.Length);
                    body = ms.ToArray();
                }
                response = Request(channel, "POST", url, body, "multipart/form-data; boundary=" + boundary, enc, null, false);
            }
            catch (Exception ex)
            {
                response = Fail(channel, "UpLoadFile", url, ex);
            }
            return ToResult<T>(channel, "UpLoadFile", url, response);
        }
        #endregion 上传

        #region 私有方法
        /// <summary>
        /// 发送请求并读取响应
        /// </summary>
        private static Tuple<bool, string> Request(SysLogChannel channel, string method, string url, byte[] body, string contentType, Encoding encoding, Dictionary<string, string> headers, bool gzipBody)
        {
            HttpWebRequest request = CreateRequest(method, url, headers);
            if (body != null)
            {
                request.ContentType = contentType;
                if (gzipBody)
                {
                    request.Headers[HttpRequestHeader.ContentEncoding] = "gzip";
                }
                request.ContentLength = body.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(body, 0, body.Length);
                }
            }
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return Tuple.Create(true, ReadResponse(response, encoding));
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                //服务器返回了错误状态码
                using (HttpWebResponse response = (HttpWebResponse)ex.Response)
                {
                    string message = string.Format("HTTP {0} {1}", (int)response.StatusCode, ReadResponse(response, encoding));
                    SysLogHelper.Error(channel, "HttpHelper." + method, "url:" + url + ",错误:" + message);
                    return Tuple.Create(false, message);
                }
            }
        }

        /// <summary>
        /// 创建请求
        /// </summary>
        private static HttpWebRequest CreateRequest(string method, string url, Dictionary<string, string> headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.KeepAlive = false;
            request.ServicePoint.Expect100Continue = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> item in headers)
                {
                    request.Headers[item.Key] = item.Value;
                }
            }
            return request;
        }

        /// <summary>
        /// 读取响应内容
        /// </summary>
        private static string ReadResponse(HttpWebResponse response, Encoding encoding)
        {
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream, encoding))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 响应内容反序列化
        /// </summary>
        private static Tuple<bool, T> ToResult<T>(SysLogChannel channel, string method, string url, Tuple<bool, string> response)
        {
            if (!response.Item1)
            {
                return Tuple.Create(false, default(T));
            }
            try
            {
                if (typeof(T) == typeof(string))
                {
                    return Tuple.Create(true, (T)(object)response.Item2);
                }
                return Tuple.Create(true, JsonHelper.ToJsonT<T>(response.Item2));
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(channel, "HttpHelper." + method, "url:" + url + ",响应无法解析:" + response.Item2 + "," + ex.Message, ex.StackTrace);
                return Tuple.Create(false, default(T));
            }
        }

        /// <summary>
        /// 记录异常并返回失败
        /// </summary>
        private static Tuple<bool, string> Fail(SysLogChannel channel, string method, string url, Exception ex)
        {
            SysLogHelper.Error(channel, "HttpHelper." + method, "url:" + url + ",错误:" + ex.Message, ex.StackTrace);
            return Tuple.Create(false, ex.Message);
        }

        /// <summary>
        /// 对象转JSON，字符串原样返回
        /// </summary>
        private static string ToJson(object data)
        {
            if (data == null)
            {
                return string.Empty;
            }
            string str = data as string;
            return str ?? JsonHelper.ToJsonStr(data);
        }

        /// <summary>
        /// 拼接查询参数
        /// </summary>
        private static string AppendQuery(string url, Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                return url;
            }
            string query = string.Join("&", parameters.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value ?? string.Empty)));
            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        /// <summary>
        /// 按名称取字符编码，为空时UTF-8
        /// </summary>
        private static Encoding GetEncoding(string encoding)
        {
            return string.IsNullOrWhiteSpace(encoding) ? Encoding.UTF8 : Encoding.GetEncoding(encoding);
        }
        #endregion 私有方法
    }
}
