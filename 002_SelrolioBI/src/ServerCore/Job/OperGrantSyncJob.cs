/*
 * Quartz job that takes the SysLogChannel from the "sysLogChannel" JobDataMap entry and runs
 * OtherBI.OperGrantSync for it, logging before and after. Exceptions are caught and logged, so the
 * scheduler never sees them.
 */
using System;
using Quartz;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.ServerCore.Job
{
    public class OperGrantSyncJob : IJob
    {
        public async System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            SysLogChannel sysLogChannel = null;
            try
            {
                var jobKey = context.JobDetail.Key;
                sysLogChannel = context.JobDetail.JobDataMap["sysLogChannel"] as SysLogChannel;
                SysLogHelper.Debug(sysLogChannel, "OperGrantSyncJob", " 开始执行");
                
                // A null channel ends the run after the start line, with no sync.
                if (sysLogChannel == null)
                    return;

                 ObjectFactoryHelper<Other.OtherBI>.GetInstrance(sysLogChannel).OperGrantSync();
                
                SysLogHelper.Debug(sysLogChannel, "OperGrantSyncJob", " 结束执行");
            }
            catch (Exception e)
            {
                SysLogHelper.Error(sysLogChannel, e);
            }

        }
    }

}
