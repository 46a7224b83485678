/*
 * Uploads a local file to an HTTP service in two ways. UpLoadFile posts the file in fixed-size
 * chunks, starting from a resume offset that GetBreakPoint can fetch, and stops when the server
 * replies "done". The multipart path runs in order: InitiateMultipartUpload gets an upload id,
 * UploadParts sends 256 KB parts and collects one PartETag each, and CompleteUploadPart posts the
 * id, the PartETags and the file details. UploadPartReq and CompleteMultipartUploadReq carry the
 * request values, while HttpHelper does the transport.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Selrolio.Lib.Helper
{
    public class YsFileUploadHelper
    {
        #region 常量
        /// <summary>
        /// 256 &lt;&lt; 10 is 262144 bytes; this public field sets the part size for every later
        /// UploadParts call.
        /// </summary>
        public static int partSize     = 256 << 10;
        #endregion 常量

        #region 直接上传方式
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="url">higtest服务地址</param>
        /// <param name="sizeKB">分片大小</param>
        /// <param name="current">当前进度</param>
        /// <returns>是否上传文件成功</returns>
        public static bool UpLoadFile(string filePath, string url, int sizeKB, long current)
        {
            using (var webClient = new WebClient())
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader binaryReader = new BinaryReader(fs))
                    {
                        long total = fs.Length;
                        // An offset at or past the end means nothing remains, so success is
                        // reported without any request.
                        if (current >= total)
                        {
                            return true;
                        }
                        if (current > 0)
                        {
                            // The stream is still at position 0 here, so seeking from the current
                            // position lands on the offset; for example, current 1048576 starts
                            // reading at the 1 MB mark.
                            fs.Seek(current, SeekOrigin.Current);
                        }
                        // For example, sizeKB 512 gives chunks of 524288 bytes.
                        int subSize = sizeKB * 1024;//将KB转换为字节
                        while (current <= total)
                        {
                            byte[] sendData;
                            // The last chunk holds only the remaining bytes: for a 1000000-byte
                            // file with 524288-byte chunks, the second pass starts at 524288 and
                            // reads 475712 bytes.
                            if (current + subSize > total)
                            {
                                int size = Convert.ToInt32(total - current);
                                sendData = new byte[size];
                                binaryReader.Read(sendData, 0, size);
                            }
                            else
                            {
                                sendData = new byte[subSize];
                                binaryReader.Read(sendData, 0, subSize);
                            }
                            webClient.Headers.Remove(HttpRequestHeader.ContentRange);
                            // The header is replaced on each pass and states current to current
                            // plus subSize over the file length, even for the shorter last chunk;
                            // for example, "bytes 524288-1048576/1000000".
                            webClient.Headers.Add(HttpRequestHeader.ContentRange, "bytes " + current +
                                "-" + (current + subSize) + "/" + fs.Length);
                            var received = webClient.UploadData(url, "POST", sendData);//将数据流传入webClient
                            // The reply is decoded with the system default encoding and stripped
                            // of surrounding double quotes, so a JSON string "done" also counts;
                            // any other reply moves on to the next chunk.
                            if (Encoding.Default.GetString(received).Trim(new char[] { '"' }) == "done")
                            {
                                return true;
                            }
                            current = current + subSize;
                        }
                    }
                }
                // Reached when the loop ends without a "done" reply.
                return false;
            }
        }

        /// <summary>
        /// 获取文件传输偏移量
        /// </summary>
        public static long GetBreakPoint(string url)
        {
            // On success the reply text is parsed as the offset, and text that is not a number
            // gives 0, which restarts the upload from the start; on failure the reply text becomes
            // the exception message.
            var res = HttpHelper.GetHttp(url);
            if (res.Item1)
            {
                long re = 0;
                long.TryParse(res.Item2, out re);
                return re;
            }
            else
            {
                throw new Exception(res.Item2);
            }
        }

        #endregion 直接上传方式

        #region 断点续传方式

        #region 分片上传方式
        /// <summary>
        /// 初始化阿里云分片上传
        /// </summary>
        /// <param name="type">0：本地 1：其他地址 云ak地址</param>
        public static string InitiateMultipartUpload(SysLogChannel sysLogChannel, string url,string aliyunKey,string type)
        {
            // objectName and type are sent as request parameters; the reply text is the upload id,
            // and "" is returned when the call fails or returns null.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("objectName", aliyunKey);
            dic.Add("type", type);// 0：本地 1：云ak地址

            var res = HttpHelper.GetHttpStr(sysLogChannel, url, dic);
            if (res.Item1 && res.Item2!=null)
            {
                return res.Item2;
            }
            return "";
        }

        /// <summary>
        /// 上传分片
        /// </summary>
        /// <param name="zipfile">上传文件路径</param>
        /// <param name="uploadId">获取id</param>
        /// <param name="type">0：本地 1：云ak地址</param>
        /// <param name="fileSize">返回压缩文件大小</param>
        /// <param name="partNoticeCallBack">分片回调通知</param>
        public static List<PartETag> UploadParts(SysLogChannel sysLogChannel, string url,string zipfile, string aliyunKey, string uploadId, string type, out long fileSize,Action<int> partNoticeCallBack=null)
        {
            FileInfo fi = new FileInfo(zipfile);
            fileSize = fi.Length;
            // The part count rounds up: a 600000-byte file with 262144-byte parts has 2 full parts
            // plus a remainder of 75712 bytes, so 3 parts.
            long partCount = fileSize / partSize;
            if (fileSize % partSize != 0) partCount++;

            List<PartETag> partETags = new List<PartETag>();
            using (var fs = File.Open(zipfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                for (int i = 0; i < partCount; i++)
                {
                    // Each part moves the shared stream to an absolute offset of i times partSize
                    // before HttpHelper reads from it, so the position left by the previous part
                    // does not matter.
                    long skipBytes = (long)partSize * i;
                    fs.Seek(skipBytes, SeekOrigin.Begin);
                    // For example, the third part of a 600000-byte file skips 524288 bytes and
                    // sends 75712.
                    long size = partSize < fileSize - skipBytes ? partSize : fileSize - skipBytes;
                    // This object only gathers the values copied into the dictionary below; the
                    // stream itself goes straight to HttpHelper.UpLoadFile.
                    UploadPartReq uploadPartRequest = new UploadPartReq(aliyunKey, uploadId);
                    uploadPartRequest.InputStream = fs;
                    uploadPartRequest.PartSize = size;
                    uploadPartRequest.PartNumber = (i + 1);

                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("objectName", aliyunKey);
                    dic.Add("uploadId", uploadId);
                    dic.Add("type", type);// 0：本地 1：云ak地址
                    dic.Add("partSize", uploadPartRequest.PartSize.ToString());
                    // Part numbers start at 1, while i starts at 0.
                    dic.Add("partNumber", uploadPartRequest.PartNumber.ToString()); // 这个 请求的结束参数是 (i+1) 其他值不能用
                    dic.Add("md5Digest", "");

                    // 调用服务端
                    var res = HttpHelper.UpLoadFile<PartETag>(sysLogChannel, fs, url, size, dic);
                    // A failed part throws with its part number and ends the loop, and the ETags
                    // collected so far are not returned.
                    if (res.Item1 && res.Item2!=null)
                    {
                        partETags.Add(res.Item2);
                        if (partNoticeCallBack != null)
                        {
                            // Progress is computed from the part index before it counts as done:
                            // with 3 parts it reports 0, 33 and 66, and it never reports 100 here.
                            partNoticeCallBack(Convert.ToInt32(i*100/partCount));
                        }
                    }
                    else
                    {
                        throw new Exception("分片上传失败: " + uploadPartRequest.PartNumber);
                    }
                }
                fs.Close();
            }
            return partETags;
        }

        /// <param name="type">0：本地 1：云ak地址</param>
        public static string CompleteUploadPart(SysLogChannel sysLogChannel, string url,string aliyunKey, string uploadId,
            List<PartETag> partETags, 
            string fileMd5, string fileName, long fileSize,string serialNo, int type)
        {

            // sysLogChannel must be non-null, since its customer id and branch number are copied
            // into the request.
            CompleteMultipartUploadReq Request = new CompleteMultipartUploadReq(aliyunKey, uploadId);
            Request.CustId = sysLogChannel.custId;
            Request.BranchNo = sysLogChannel.branchNo;
            Request.FileMd5 = fileMd5;
            Request.ClientType = type;
            Request.FileName = fileName;
            Request.FileSize = fileSize;
            Request.SerialNo = serialNo;
            
            // ETags are added in the order UploadParts returned them, which is part-number order.
            foreach (var item in partETags)
            {
                Request.PartETags.Add(item);
            }

            // Returns the reply text, or null when the call fails or returns nothing.
            var res =HttpHelper.PostHttpStr(sysLogChannel, url, Request);
            if (res.Item1 && res.Item2!=null)
            {
                return res.Item2;
            }
            return null;
        }
        #endregion 分片上传方式

        #endregion 断点续传方式

    }


    #region 模型
    /// <summary>
    /// One uploaded part's number, ETag and length, returned for each part and sent back on
    /// completion; the parameterless constructor lets deserialization create and fill it.
    /// </summary>
    [Serializable]
    public class PartETag
    {
        public int PartNumber { get; set; }

        /**
        * ETag是一种MD5编码，用来校验内容
        */
        public String ETag { get; set; }

        public long Length { get; set; }
        public PartETag(int partNumber, String eTag, long length)
        {
            PartNumber = partNumber;
            ETag = eTag;
            Length = length;
        }

        /// <summary>
        /// With this overload the length is 0.
        /// </summary>
        public PartETag(int partNumber, String eTag)
            : this(partNumber, eTag, 0)
        {
        }
        public PartETag()
        {

        }
    }

    /// <summary>
    /// Per-part upload values; PartNumber and PartSize are nullable and stay unset until assigned,
    /// and Key and UploadId are fixed by the constructor.
    /// </summary>
    public class UploadPartReq
    {

        /// <summary>
        /// 应用名/文件路径名,用来唯一定位应用中的Object
        /// 文件路径名,不包括域名
        ///如果应用为“rayspace”,上传Object的URL为“http://localhost/rayspace/level1/level2/myfile”,则Key为 “level1/level2/myfile”
        /// Object的完整名称 不已/开头
        /// 如果图片 为 image/a.jpg 则aliyunKey=image/a.jpg
        /// hightest上文件存储位置/app/bucket/image/a.jpg
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// 上传分片的全局id
        /// </summary>
        public string UploadId { get; private set; }
        public int? PartNumber { get; set; }
        public long? PartSize { get; set; }

        /// <summary>
        /// 分块数据的摘要
        ///如果用户指定了该选项,则OSS对块数据进行校验,将上传进来的数据做MD5值计算,如果与用户提供的一致,则块数据正常上传,如果不符会返回错误InvalidDigest
        /// API接口使用base64 encoded的分块的MD5值进行填充比较
        /// </summary>
        public string Md5Digest { get; set; }

        private Stream _inputStream;
        /// <summary>
        /// 要上传的输入流
        /// 注意如果使用了-d参数,设置了ignoreFirstB的值,则只会上传文件中第B个字符以后的数据(但seq参数仍然是从0开始计算并且seqOffset是按照实际文件的偏移地址计算)
        /// </summary>
        public Stream InputStream
        {
            get { return this._inputStream; }
            set { this._inputStream = value; }
        }

        public UploadPartReq(string key, string uploadId)
        {
            this.Key = key;
            this.UploadId = uploadId;
        }

    }

    /// <summary>
    /// 完成分块上传的请求,把文件hashmap通知给OSS
    /// </summary>
    [Serializable]
    public class CompleteMultipartUploadReq
    {
        public CompleteMultipartUploadReq()
        {
        }

        /// <summary>
        /// 应用名/文件路径名,用来唯一定位应用中的Object
        /// 文件路径名,不包括域名
        ///如果应用为“rayspace”,上传Object的URL为“http://localhost/rayspace/level1/level2/myfile”,则Key为 “level1/level2/myfile”
        /// Object的完整名称 不已/开头
        /// 如果图片 为 image/a.jpg 则aliyunKey=image/a.jpg
        /// hightest上文件存储位置/app/bucket/image/a.jpg
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 上传分片的全局id
        /// </summary>
        public String UploadId { get; set; }

        /// <summary>
        /// 用于存储partNumber和每一块内容的MD5的值(ETag)
        /// </summary>
        public IList<PartETag> _partETagsResp = new List<PartETag>();
        /// <summary>
        /// Reads and replaces the public _partETagsResp list, which starts empty, so parts can be
        /// added without assigning a list first.
        /// </summary>
        public IList<PartETag> PartETags
        {
            get { return _partETagsResp; }
            set { this._partETagsResp = value; }
        }
        /// <summary>
        /// Sets the key and upload id; every other field keeps its default until assigned.
        /// </summary>
        public CompleteMultipartUploadReq(String key, String uploadId)
        {
            this.Key = key;
            this.UploadId = uploadId;
        }

        // 备份信息
        /// <summary>
        /// 客户ID
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 机构号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 文件MD5
        /// </summary>
        public string FileMd5 { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 客户端类型 17：K9E 2：K9
        /// </summary>
        public int ClientType { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string SerialNo { get; set; }

    }  
    #endregion 模型
}
