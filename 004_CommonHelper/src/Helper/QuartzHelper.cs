using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Quartz;
using Quartz.Impl;
using Selrolio.Model.Sys;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 任务调度帮助类：进程内共用一个Quartz调度器，首次使用时创建并启动
    /// </summary>
    public static class QuartzHelper
    {
        private static readonly object _lock = new object();
        private static IScheduler _scheduler;

        /// <summary>
        /// 获取已启动的调度器
        /// </summary>
        private static IScheduler GetScheduler()
        {
            lock (_lock)
            {
                if (_scheduler == null || _scheduler.IsShutdown)
                {
                    NameValueCollection properties = new NameValueCollection
                    {
                        { "quartz.scheduler.instanceName", "SelrolioScheduler" },
                        { "quartz.threadPool.maxConcurrency", "10" }
                    };
                    _scheduler = new StdSchedulerFactory(properties).GetScheduler().GetAwaiter().GetResult();
                }
                if (!_scheduler.IsStarted)
                {
                    _scheduler.Start().GetAwaiter().GetResult();
                }
                return _scheduler;
            }
        }

        /// <summary>
        /// 添加任务（同组同名的任务已存在时替换）
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="group">任务组</param>
        /// <param name="name">任务名</param>
        /// <param name="cls">任务类的类型全名，如“Selrolio.BI.ServerCore.Job.XxxJob, Selrolio.BI”</param>
        /// <param name="interval">执行间隔（秒）</param>
        /// <param name="startNow">是否立即开始，否则等一个间隔后开始</param>
        /// <param name="runOnce">是否只执行一次，否则一直重复</param>
        /// <param name="data">任务数据，任务中从JobDetail.JobDataMap读取</param>
        /// <returns>code为0000时成功</returns>
        public static KmmResult<string> AddJob(SysLogChannel channel, string group, string name, string cls, int interval, bool startNow, bool runOnce, Dictionary<string, object> data)
        {
            KmmResult<string> result = new KmmResult<string>();
            try
            {
                Type jobType = Type.GetType(cls, false);
                if (jobType == null || !typeof(IJob).IsAssignableFrom(jobType))
                {
                    return result.Error("0001", "任务类不存在或不是IJob：" + cls);
                }
                if (interval <= 0)
                {
                    return result.Error("0001", "执行间隔必须大于0：" + interval);
                }

                IJobDetail job = JobBuilder.Create(jobType)
                    .WithIdentity(name, group)
                    .UsingJobData(new JobDataMap((IDictionary<string, object>)(data ?? new Dictionary<string, object>())))
                    .Build();

                TriggerBuilder triggerBuilder = TriggerBuilder.Create().WithIdentity(name, group);
                if (startNow)
                {
                    triggerBuilder = triggerBuilder.StartNow();
                }
                else
                {
                    triggerBuilder = triggerBuilder.StartAt(DateTimeOffset.Now.AddSeconds(interval));
                }
                triggerBuilder = runOnce
                    ? triggerBuilder.WithSimpleSchedule(x => x.WithIntervalInSeconds(interval).WithRepeatCount(0))
                    : triggerBuilder.WithSimpleSchedule(x => x.WithIntervalInSeconds(interval).RepeatForever());

                GetScheduler().ScheduleJob(job, new List<ITrigger> { triggerBuilder.Build() }, true).GetAwaiter().GetResult();
                return result.Success(name);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(channel, "QuartzHelper.AddJob", group + "." + name + "：" + ex.Message, ex.StackTrace);
                return result.Error("0002", ex.Message);
            }
        }

        /// <summary>
        /// 删除任务（任务不存在也视为成功）
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <param name="group">任务组</param>
        /// <param name="name">任务名</param>
        /// <returns>code为0000时成功</returns>
        public static KmmResult<string> RemoveJob(SysLogChannel channel, string group, string name)
        {
            KmmResult<string> result = new KmmResult<string>();
            try
            {
                IScheduler scheduler;
                lock (_lock)
                {
                    scheduler = _scheduler;
                }
                if (scheduler != null && !scheduler.IsShutdown)
                {
                    scheduler.DeleteJob(new JobKey(name, group)).GetAwaiter().GetResult();
                }
                return result.Success(name);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(channel, "QuartzHelper.RemoveJob", group + "." + name + "：" + ex.Message, ex.StackTrace);
                return result.Error("0002", ex.Message);
            }
        }

        /// <summary>
        /// 关闭调度器，停止全部任务（不等待正在执行的任务结束）
        /// </summary>
        /// <param name="channel">日志通道</param>
        /// <returns>code为0000时成功</returns>
        public static KmmResult<string> ShutdownJobs(SysLogChannel channel)
        {
            KmmResult<string> result = new KmmResult<string>();
            try
            {
                IScheduler scheduler;
                lock (_lock)
                {
                    scheduler = _scheduler;
                    _scheduler = null;
                }
                if (scheduler != null && !scheduler.IsShutdown)
                {
                    scheduler.Shutdown(false).GetAwaiter().GetResult();
                }
                return result.Success(string.Empty);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(channel, "QuartzHelper.ShutdownJobs", ex.Message, ex.StackTrace);
                return result.Error("0002", ex.Message);
            }
        }
    }
}
