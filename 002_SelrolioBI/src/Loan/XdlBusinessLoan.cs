/*
 * Produces Xdl-type loan exports: one CSV per requested data type over the whole date range,
 * zipped without a password into an archive named by merchant and timestamp. Its cache line
 * carries no application id, and its URL overrides reuse the uploader breakpoint and upload
 * endpoints with a separate Xdl callback.
 */
using Selrolio.Lib.Helper;
using System;
using System.Linq;

namespace Selrolio.BI.Loan
{
    /// <summary>
    /// 新大陆-商户贷业务类
    /// </summary>
    public class XdlBusinessLoan : BusinessLoan
    {
        public XdlBusinessLoan(SysLogChannel sysLogChannel)
            : base(sysLogChannel)
        {

        }

        protected override bool GenerateLoanData(string[] dataTypes, string merchantno, DateTime startTime, DateTime endTime, string dbConfig = null)
        {
            try
            {
                SysLogHelper.Info(_sysLogChannel, "GenerateLoanData-Start", "新大陆商户贷数据生成文件开始...");
                //添加商户贷数据文件
                FileHelper.ClearFolder(LoanTempFolder);
                // Clearing before creating keeps earlier runs' files out of this archive.
                FileHelper.CheckOrCreateDirectory(LoanTempFolder);

                foreach (var type in dataTypes)
                {
                    // Data types are compared upper-cased to the configured DataType, and types
                    // without a setting are skipped silently.
                    var loanSetModel = AppConfigHelper.GetLoanSetInstrance()?.Where(x => x.DataType == type.ToUpper()).FirstOrDefault();
                    if (loanSetModel != null)
                    {
                        var csvFile = string.Format(@"{0}{1}.csv", LoanTempFolder, loanSetModel.FilePrefix);
                        // NeedSeparate is passed through, but the full start-to-end range goes
                        // into a single file per type.
                        _otherDI.LoanDataCall(csvFile, loanSetModel.ProcedureName, merchantno, loanSetModel.NeedSeparate, startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd"));
                    }
                }

                SysLogHelper.Info(_sysLogChannel, "GenerateLoanData-End", "新大陆商户贷数据生成文件完成...");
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
            SysLogHelper.Info(_sysLogChannel, "ZipLoanData-Start", "新大陆商户贷数据文件压缩开始...");
            //压缩数据文件
            var zipPath = string.Format("{0}{1}{2}.zip", ZipFolder, merchantno, DateTime.Now.ToString("yyyyMMddHHmmss"));
            var comment = "示例软件版权所有";
            try
            {
                FileHelper.ClearFolder(ZipFolder);
                ZipHelper.ZipFolder(zipPath, LoanTempFolder, comment, null, 6);
                FileHelper.ClearFolder(LoanTempFolder);
                // Both the password and application-id fields are empty, so the base callback
                // sends blank values for them.
                FileHelper.WriteFile(CachePath, GetType().Name + "|" + zipPath + "||" + dataType + "||" + custid, true);
                SysLogHelper.Info(_sysLogChannel, "ZipLoanData-End", "新大陆商户贷数据文件压缩完成...");
                return true;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return false;
        }

        protected override string GetBreakPointUrl => AppConfigHelper._loanApiUrl + "/api/loan/uploader/BreakPoint";
        protected override string UpLoadFileUrl => AppConfigHelper._loanApiUrl + "/api/loan/uploader/Upload";
        /// <summary>
        /// Breakpoint and upload share the uploader paths used by QmmBusinessLoan; only the
        /// callback differs.
        /// </summary>
        protected override string UploadCallbackUrl => AppConfigHelper._loanApiUrl + "/api/loan/uploader/XdlCallback";
    }
}
