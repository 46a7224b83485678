/*
 * Runs a merchant-loan data export in three steps: a subclass writes CSV files into a per-channel
 * temp folder, zips them into a per-channel zip folder and records the archive in a cache file,
 * and the base class then uploads that archive. PullLoanData drives the steps in order and stops
 * at the first one that returns false. The cache line holds type name, zip path, password, data
 * type, application id and customer id joined by '|', and it is the only hand-off between zipping
 * and uploading. UploadLoanData starts a timer that repeats the resumable upload and the callback
 * every interval until both succeed, then empties the cache and the zip folder.
 */
using Selrolio.DI.Other;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using System;
using System.Threading;

namespace Selrolio.BI.Loan
{
    /// <summary>
    /// 商户贷业务类
    /// </summary>
    public abstract class BusinessLoan
    {
        /// <summary>
        /// 计时器
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// 加载数据临时文件夹
        /// </summary>
        protected string LoanTempFolder;
        /// <summary>
        /// 数据压缩包文件夹
        /// </summary>
        protected string ZipFolder;
        /// <summary>
        /// 缓存文件
        /// </summary>
        protected string CachePath;
        /// <summary>
        /// 日志通道
        /// </summary>
        protected SysLogChannel _sysLogChannel;
        /// <summary>  
        /// 数据库访问类实例
        /// </summary>
        protected OtherDI _otherDI;
        /// <summary>
        /// 是否正在生成并且上传，可以做排斥标识
        /// 值为true表示正在执行，值为false表示没有执行
        /// </summary>
        public bool IsRuningPullData = false;

        /// <summary>
        /// 生成数据文件并且压缩
        /// </summary>
        /// <param name="dataTypes">数据类型（i，c，t，s）</param>
        /// <param name="merchantno">商户编号</param>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="dbConfig"></param>
        /// <returns></returns>
        protected abstract bool GenerateLoanData(string[] dataTypes, string merchantno, DateTime startTime, DateTime endTime, string dbConfig = null);

        /// <summary>
        /// 压缩数据文件
        /// </summary>
        /// <param name="merchantno">商户编号</param>
        /// <param name="dataType">数据类型（i，c，t，s）</param>
        /// <returns></returns>
        protected abstract bool ZipLoanData(string merchantno, string dataType, string applicationId = null, int custid = 0);

        /// <summary>
        /// 获取续传点url
        /// </summary>
        protected virtual string GetBreakPointUrl { get; }
        /// <summary>
        /// 上传文件url
        /// </summary>
        protected virtual string UpLoadFileUrl { get; }
        /// <summary>
        /// 推送业务系统url
        /// </summary>
        protected virtual string UploadCallbackUrl { get; }

        /// <summary>
        /// 计时器毫秒数
        /// </summary>
        private int interval = 30000;

        /// <summary>
        /// Each path includes the channel, so instances for different channels keep separate temp
        /// folders, zip folders and cache files, while instances of different subclasses on the
        /// same channel share them.
        /// </summary>
        public BusinessLoan(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;
            _otherDI = ObjectFactoryHelper<OtherDI>.GetInstrance(sysLogChannel);
            LoanTempFolder = FileHelper.GetCurrentServicePath(@"CustConfig\loanTemp" + sysLogChannel.Channel + @"\");
            ZipFolder = FileHelper.GetCurrentServicePath(@"CustConfig\loanZip" + sysLogChannel.Channel + @"\");
            CachePath = FileHelper.GetCurrentServicePath(@"CustConfig\loan" + sysLogChannel.Channel + ".cache");
        }

        /// <summary>
        /// 生成并且上传数据文件
        /// </summary>
        /// <param name="parameter">参数</param>
        /// <returns></returns>
        public bool PullLoanData(string parameter)
        {
            #region 分支机构不上传

            if (BranchType.IsBranchTypeSubBr(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType))
            {
                return false;
            }

            #endregion

            if (string.IsNullOrEmpty(parameter))
            {
                SysLogHelper.Info(_sysLogChannel, "PullLoanData-parameter", "参数为空");
                return false;
            }
            string applicationId = null;
            // The expected form is types;merchant;start;end with an optional fifth application id,
            // e.g. "i,c;M01;<start>;<end>;A9" gives five parts and applicationId "A9"; with four
            // parts applicationId stays null.
            var parameters = parameter.Split(';');
            if (parameters.Length == 5)
            {
                applicationId = parameters[4];
            }

            if (parameters.Length > 5 || parameters.Length < 4)
            {
                SysLogHelper.Info(_sysLogChannel, "PullLoanData-parameter", "参数个数不匹配");
                return false;
            }
            // Empty entries are dropped, so "i,,c" yields two types, but ZipLoanData still records
            // the unsplit first part as the data type.
            var dataTypes = parameters[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var merchantno = parameters[1];
            // The TryParse results are ignored; an unparsable date leaves the value at
            // DateTime.MinValue, and generation still runs with it.
            DateTime.TryParse(parameters[2], out DateTime startTime);
            DateTime.TryParse(parameters[3], out DateTime endTime);

            //生成数据
            if (!GenerateLoanData(dataTypes, merchantno, startTime, endTime))
            {
                return false;
            }
            //压缩数据
            if (!ZipLoanData(merchantno, parameters[0], applicationId))
            {
                return false;
            }
            //上传数据
            UploadLoanData();
            return true;
        }

        /// <summary>
        /// 上传并且推送文件
        /// </summary>
        public void UploadLoanData()
        {
            SysLogHelper.Debug(_sysLogChannel, "UploadLoanData-Start", "商户贷数据压缩包上传开始...");
            // Works only from the cache file, so it can also be called on its own to resume an
            // archive zipped earlier; a missing or blank cache means nothing is pending.
            if (!FileHelper.CheckFileExists(CachePath))
            {
                return;
            }
            var content = FileHelper.ReadAllText(CachePath, true);
            if (string.IsNullOrWhiteSpace(content))
            {
                return;
            }
            // The cache is shared per channel, so only a line written by this same subclass is
            // uploaded; any existing timer is disposed first so each instance runs only one.
            if (content.StartsWith(GetType().Name))
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                }
                // Due time 0 makes the first attempt immediate, and the cache text is captured as
                // timer state, so every retry uploads the same archive even if the cache changes
                // later.
                _timer = new Timer(TimerCallback, content, 0, interval);
            }
        }

        /// <summary>
        /// 定时服务
        /// </summary>
        /// <param name="state"></param>
        private void TimerCallback(object state)
        {
            try
            {
                // For a line such as "QmmBusinessLoan|<zip>|pw|i,c||0", index 1 is the zip path, 2
                // the password (empty when there is none), 3 the data type and 4 the application
                // id.
                var arrs = state.ToString().Split('|');
                //计算MD5值
                long fileLenght = 0;
                var fileMd5 = FileHelper.GetMD5HashFromFile(arrs[1], ref fileLenght);
                var fileName = FileHelper.GetFileName(arrs[1]);
                //取断点
                var breakPoint = YsFileUploadHelper.GetBreakPoint(GetBreakPointUrl + "?custId=" + _sysLogChannel.custId + "&fileMd5=" + fileMd5);
                //上传文件
                var urlComplete = UpLoadFileUrl + "?custId=" + _sysLogChannel.custId + "&fileMd5=" + fileMd5;
                var flag = YsFileUploadHelper.UpLoadFile(arrs[1], urlComplete, 256, breakPoint);
                if (flag)
                {
                    //推送文件供业务系统获取处理
                    var json = JsonHelper.ToJsonStr(new
                    {
                        custId = _sysLogChannel.custId,
                        dataType = arrs[3],//数据类型
                        fileName = fileName,//文件名称
                        fileMd5 = fileMd5,//文件MD5值
                        fileLenght = fileLenght,//文件尺寸
                        password = arrs[2],//文件加密密码
                        applicationId = (this is FinancePlusBusinessLoan) ? arrs[4] : ""
                    });
                    var httpResult = HttpHelper.PostHttp(_sysLogChannel, UploadCallbackUrl, json);
                    // The reply may come back as a JSON string, so surrounding quotes are trimmed
                    // before comparing; any other reply counts as failure and the timer tries
                    // again.
                    if (!(httpResult.Item1 && httpResult.Item2.Trim('\"') == "success"))
                    {
                        flag = false;
                    }
                }

                // On failure nothing is cleaned up and the timer keeps firing; on success the
                // timer stops, the cache is blanked so a later UploadLoanData finds nothing, and
                // the archive is removed.
                if (flag)
                {
                    _timer.Dispose();
                    _timer = null;
                    FileHelper.WriteFile(CachePath, "", true);
                    FileHelper.ClearFolder(ZipFolder);
                    SysLogHelper.Info(_sysLogChannel, "UploadLoanData-End", "商户贷数据压缩包上传完成...");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged and the timer keeps running, so the next tick repeats
                // the whole sequence.
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
    }
}
