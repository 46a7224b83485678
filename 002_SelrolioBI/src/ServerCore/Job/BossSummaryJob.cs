/*
 * Quartz job that reads the SysLogChannel from the JobDataMap entry "sysLogChannel" and calls
 * OtherBI.BossSummary with a null argument. It logs the returned result as JSON in its end line,
 * and exceptions are caught and logged.
 */
using System;
using Quartz;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.ServerCore.Job
{
    public class BossSummaryJob : IJob
    {
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            SysLogChannel sysLogChannel = null;
            try
            {
                var jobKey = context.JobDetail.Key;
                sysLogChannel = context.JobDetail.JobDataMap["sysLogChannel"] as SysLogChannel;
                SysLogHelper.Debug(sysLogChannel, "BossSummaryJob", " 开始执行");
                
                if (sysLogChannel == null)
                    return;

                // The result is serialized only for the end log line; nothing else uses it.
                var result = ObjectFactoryHelper<Other.OtherBI>.GetInstrance(sysLogChannel).BossSummary(null);
                
                SysLogHelper.Debug(sysLogChannel, "BossSummaryJob", " 结束执行"+JsonHelper.ToJsonStr(result));
            }
            catch (Exception e)
            {
                SysLogHelper.Error(sysLogChannel, e);
            }

        }
    }

}
