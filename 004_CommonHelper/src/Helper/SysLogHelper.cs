/*
 * Writes log entries through log4net, with one repository, rolling file appender and logger per
 * pair of channel and level name. Each public method takes the channel from the SysLogChannel, or
 * the fallback _common when the object or its Channel is null. It then gets the logger through
 * GetILog and writes only if that level is enabled. Error, Debug and Info write a framed
 * multi-line block from GetLogString, while Warn writes a single timestamped line from
 * GetHeartLogString. SysLogChannel supplies the channel text as the customer id and branch number
 * joined by '#'.
 */
using System;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Layout;

namespace Selrolio.Lib.Helper
{
    public static class SysLogHelper
    {
        /// <summary>
        /// The block is framed by asterisk lines and holds the local time, the source and the
        /// message; the stack trace line is added only when it has non-whitespace content, so Debug
        /// and Info entries never carry one.
        /// </summary>
        private static string GetLogString(string strSource, string strMessage, string strStackTrace)
        {
            var errorStr = new StringBuilder();
            errorStr.AppendLine("******************************************************************");
            errorStr.AppendLine("【记录时间】：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            errorStr.AppendLine("【记录来源】：" + strSource);
            errorStr.AppendLine("【记录内容】：" + strMessage);
            if (!string.IsNullOrWhiteSpace(strStackTrace))
            {
                errorStr.AppendLine("【堆栈信息】：" + strStackTrace);
            }
            errorStr.AppendLine("******************************************************************");
            return errorStr.ToString();
        }

        /// <summary>
        /// A one-line form, time then source then message separated by spaces, used only by Warn.
        /// </summary>
        private static string GetHeartLogString(string strSource, string strMessage)
        {
            return string.Format("{0} {1} {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), strSource, strMessage);
        }

        /// <summary>
        /// Fallback channel used whenever no channel is given.
        /// </summary>
        private static string _common = "co\\m\\mon";
        private static ILog GetILog(string channel, string logType)
        {
            // The repository name is channel plus level; for example, channel "12#001" with
            // "Error" gives "12#001Error". This name is the ObjectFactoryHelper key, and because
            // log4net's CreateRepository throws for a name already in use, the factory below must
            // not run twice for one name.
            string repositoryName = channel + logType;
            return ObjectFactoryHelper<ILog>.GetInstrance(repositoryName,
                  () =>
                  {
                      log4net.Repository.ILoggerRepository repository = LogManager.CreateRepository(repositoryName);
                      repository.ResetConfiguration();
                      RollingFileAppender appender = new RollingFileAppender();
                      appender.File = "Logs/";
                      appender.Name = repositoryName;
                      // The file is only the base folder Logs/; with StaticLogFileName false the
                      // date pattern supplies the rest of the path, so channel "12#001" at level
                      // Error writes to Logs/<yyyy-MM-dd>/12#001/Error.log, the quoted part being
                      // literal text.
                      appender.DatePattern = "yyyy-MM-dd\"/" + channel + "/" + logType + ".log\""; //日志文件命名方式
                      appender.AppendToFile = true;// 追加
                      appender.MaxSizeRollBackups = 30;// 日志文件的个数
                      appender.MaximumFileSize = "20MB";// 当个大小
                      appender.StaticLogFileName = false;
                      // MinimalLock opens the file only while writing, so other processes can
                      // write to it too; Composite rolling starts a new file both on a new date
                      // and when the size limit is reached.
                      appender.LockingModel = new FileAppender.MinimalLock();
                      appender.RollingStyle = RollingFileAppender.RollingMode.Composite;
                      appender.CountDirection = -1;
                      // Because only the message is written, all timestamps and framing come from
                      // GetLogString or GetHeartLogString.
                      appender.Layout = new PatternLayout("%m%n");// 此行限定了日志的输出内容为消息
                      appender.ActivateOptions();
                      // The appender is attached to this repository's root, so the logger fetched
                      // next, named like the repository, writes to it.
                      log4net.Config.BasicConfigurator.Configure(repository, appender);  //指定 RollingFileAppender 被添入log4net之中
                      return LogManager.GetLogger(repositoryName, repositoryName);
                  });
        }

        public static void Error(SysLogChannel custBr, Exception ex)
        {
            // ex must be non-null, since its Source, Message and StackTrace are read.
            ILog iLog = GetILog((custBr?.Channel ?? _common), "Error");
            if (iLog.IsErrorEnabled)
            {
                iLog.Error(GetLogString(ex.Source, ex.Message, ex.StackTrace));
            }
        }

        public static void Error(SysLogChannel custBr, string strSource, string strMessage,string strStackTrace = "")
        {
            ILog iLog = GetILog((custBr?.Channel ?? _common), "Error");
            if (iLog.IsErrorEnabled)
            {
                iLog.Error(GetLogString(strSource, strMessage, strStackTrace));
            }
        }

        public static void Debug(SysLogChannel custBr, string strSource, string strMessage)
        {
            ILog iLog = GetILog((custBr?.Channel ?? _common), "Debug");
            if (iLog.IsDebugEnabled)
            {
                iLog.Debug(GetLogString(strSource, strMessage, ""));
            }
        }

        public static void Info(SysLogChannel custBr, string strSource, string strMessage)
        {
            ILog iLog = GetILog((custBr?.Channel ?? _common), "Info");
            if (iLog.IsInfoEnabled)
            {
                iLog.Info(GetLogString(strSource, strMessage, ""));
            }
        }

        public static void Warn(SysLogChannel custBr, string strSource, string strMessage)
        {
            ILog iLog = GetILog((custBr?.Channel ?? _common), "Warn");
            if (iLog.IsWarnEnabled)
            {
                // Warn alone uses the single-line format, not the framed block.
                iLog.Warn(GetHeartLogString(strSource, strMessage));
            }
        }
    }

    /// <summary>
    /// Identifies a customer branch for logging, and also supplies the customer id and branch
    /// number to upload requests.
    /// </summary>
    public class SysLogChannel
    {
        public int custId { get; set; }
        public string branchNo { get; set; }
        public string productCode { get; set; }

        private string _channel;

        public SysLogChannel(int cust, string brNo, string proCode)
        {
             this.custId = cust;
             this.branchNo = brNo;
            // Channel is set only for a positive customer id; for 0 or below it stays null, and
            // the log methods then use the fallback channel.
            if (cust > 0)
            {
                // For example, cust 12 with brNo "001" gives "12#001".
                this._channel = cust.ToString() + "#" + brNo;
            }

            this.productCode = proCode;
        }

        /// <summary>
        /// Returns null for non-positive ids, which the log methods treat as the fallback channel;
        /// otherwise the object is requested from ObjectFactoryHelper under the same id#branch text
        /// the constructor uses for Channel.
        /// </summary>
        public static SysLogChannel GetInstrance(int custId, string branchNo, string productCode)
        {
            if (custId > 0)
            {
                return ObjectFactoryHelper<SysLogChannel>.GetInstrance(custId.ToString()+"#"+branchNo,()=>
                {
                    return new SysLogChannel(custId, branchNo, productCode);
                });
            }
            return null;
        }

        public string Channel { get {
            return _channel;
                } }
    }
}
