/*
 * Produces Qmm-type loan exports: data types that need separating are written as one CSV per
 * month-long chunk of the range, and the others as a single CSV with no dates. The files are
 * zipped under a random six-character password, which goes into the cache line so the base class
 * sends it in the upload callback. The URL overrides point uploads at the shared uploader
 * endpoints and use this type's own callback.
 */
using System;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using System.Linq;
using System.Security.Cryptography;

namespace Selrolio.BI.Loan
{
    /// <summary>
    /// 钱妈妈-商户贷业务类
    /// </summary>
    public class QmmBusinessLoan : BusinessLoan
    {
        public QmmBusinessLoan(SysLogChannel sysLogChannel)
            : base(sysLogChannel)
        {

        }

        protected override bool GenerateLoanData(string[] dataTypes, string merchantno, DateTime startTime, DateTime endTime, string dbConfig = null)
        {
            try
            {
                SysLogHelper.Info(_sysLogChannel, "GenerateLoanData-Start", "钱妈妈商户贷数据生成文件开始...");
                //添加商户贷数据文件
                FileHelper.ClearFolder(LoanTempFolder);
                FileHelper.CheckOrCreateDirectory(LoanTempFolder);

                foreach (var type in dataTypes)
                {
                    var loanSetModel = AppConfigHelper.GetLoanSetInstrance()?.Where(x => x.DataType == type.ToUpper()).FirstOrDefault();
                    if (loanSetModel != null)
                    {
                        var csvFile = string.Format(@"{0}{1}.csv", LoanTempFolder, loanSetModel.FilePrefix);
                        // Without separation the query gets no date range at all.
                        if (!loanSetModel.NeedSeparate)
                        {
                            _otherDI.LoanDataCall(csvFile, loanSetModel.ProcedureName, merchantno, false);
                        }
                        else
                        {
                            var periodStart = startTime;
                            DateTime endDateTime;
                            do
                            {
                                // Each chunk ends the day before the same day next month, capped
                                // at endTime; starting on the 1st of a 31-day month with the end
                                // ten days into the next month gives one full-month file and a
                                // second file that stops at the end.
                                endDateTime = periodStart.AddMonths(1).AddDays(-1);
                                if (endDateTime > endTime)
                                {
                                    endDateTime = endTime;
                                }
                                // The chunk dates in the name keep each chunk's file distinct
                                // under the same prefix.
                                csvFile = string.Format(@"{0}{1}_{2}_{3}.csv", LoanTempFolder, loanSetModel.FilePrefix, periodStart.ToString("yyyyMMdd"), endDateTime.ToString("yyyyMMdd"));
                                _otherDI.LoanDataCall(csvFile, loanSetModel.ProcedureName, merchantno, loanSetModel.NeedSeparate, periodStart.ToString("yyyy-MM-dd"), endDateTime.ToString("yyyy-MM-dd"));

                                // Because this is a do-while, at least one chunk is always
                                // written, even when the range is shorter than a month.
                                periodStart = endDateTime.AddDays(1);
                            } while (periodStart <= endTime);
                        }
                    }
                }

                SysLogHelper.Info(_sysLogChannel, "GenerateLoanData-End", "商户贷数据生成文件完成...");
                return true;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return false;
        }

        protected override bool ZipLoanData(string merchantno, string dataType, string applicationId = null, int custid = 0)
        {
            SysLogHelper.Info(_sysLogChannel, "ZipLoanData-Start", "商户贷数据文件压缩开始...");
            //压缩数据文件
            var zipPath = string.Format(@"{0}Loan_{1}.zip", ZipFolder, DateTime.Now.ToString("yyyyMMdd"));
            var comment = "示例软件版权所有";
            var password = CreatePassword(6);
            try
            {
                FileHelper.ClearFolder(ZipFolder);
                ZipHelper.ZipFolder(zipPath, LoanTempFolder, comment, password, 6);
                FileHelper.ClearFolder(LoanTempFolder);
                // The password goes in the third field and the application-id field is left empty.
                FileHelper.WriteFile(CachePath, GetType().Name + "|" + zipPath + "|" + password + "|" + dataType + "||" + custid, true);
                SysLogHelper.Info(_sysLogChannel, "ZipLoanData-End", "商户贷数据文件压缩完成...");
                return true;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return false;
        }

        /// <summary>
        /// 生成随机密码
        /// </summary>
        private static string CreatePassword(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var bytes = new byte[length];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            var result = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Each random byte is mapped into the 62-character alphabet by remainder, e.g. a
                // byte of 200 gives 200 % 62 = 14, the letter 'o'.
                result[i] = chars[bytes[i] % chars.Length];
            }
            return new string(result);
        }

        protected override string GetBreakPointUrl => AppConfigHelper._loanApiUrl + "/api/loan/uploader/BreakPoint";
        protected override string UpLoadFileUrl => AppConfigHelper._loanApiUrl + "/api/loan/uploader/Upload";
        protected override string UploadCallbackUrl => AppConfigHelper._loanApiUrl + "/api/loan/uploader/Callback";
    }
}
