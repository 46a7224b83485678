/*
 * Starts one ServerCoreBI per enabled customer branch when the service starts, stops every
 * configured branch when it stops, and watches the CustConfig folder for changed JSON files. On a
 * change it rereads the configuration from file and compares each branch by CustId and BranchNo
 * against the loaded configuration. If anything differs, it replaces the loaded configuration and
 * then stops and starts only the affected channels. Start, Stop and the change handler all look up
 * the per-branch instance through ObjectFactoryHelper, with a SysLogChannel built from the same
 * CustId, BranchNo and ProductCode values.
 */
using Selrolio.BI.ServerCore;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
namespace Selrolio.WinService
{
    public class ServiceWrapper
    {
        /// <summary>
        /// Static, so all wrapper instances share it; it makes file events compare and apply
        /// configuration one at a time.
        /// </summary>
        static object lockObj = new object();       
        /// <summary>
        /// Held in a field so the watcher stays referenced while the wrapper lives; it is created
        /// only after every enabled branch has been started.
        /// </summary>
        FileSystemWatcher fileSystemWatcher = null;
        public void Start()
        {
            // Any exception is logged and swallowed, so the host still sees a successful start; if
            // a branch throws, later branches are skipped and the watcher is never set up.
            try
            {              
                var listCustConfigModel = CustConfigHelper.GetInstrance();                
                foreach (var custConfigModel in listCustConfigModel)
                {
                    foreach (var custConfig in custConfigModel.CustConfigBrs)
                    {
                        // At startup any IsEnable value other than "0" counts as enabled, while
                        // the change handler starts a branch only when the new value is "1".
                        if(custConfig.CustSet.IsEnable!="0")
                            ObjectFactoryHelper<ServerCoreBI>.GetInstrance(SysLogChannel.GetInstrance(custConfigModel.CustId, custConfig.BranchNo, custConfigModel.ProductCode)).Start();
                    }
                }
                //监听配置                
                fileSystemWatcher =  new FileSystemWatcher();
                // Only last-write changes to *.json files in the CustConfig folder raise Changed,
                // and one save can raise it more than once.
                fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite;
                fileSystemWatcher.Changed += new FileSystemEventHandler(FileSystemWatcher_EventHandler);
                fileSystemWatcher.Path = FileHelper.GetCurrentServicePath("CustConfig\\");//监控当前服务的配置文件
                fileSystemWatcher.Filter = "*.json";//监听以json结尾的信息                
                fileSystemWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null,ex);
            }            
        }
        public void Stop()
        {
            try
            {
                var listCustConfigModel = CustConfigHelper.GetInstrance();
                foreach (var custConfigModel in listCustConfigModel)
                {
                    foreach (var custConfig in custConfigModel.CustConfigBrs)
                    {
                        // Unlike Start, this calls StopAll on every configured branch, whether it
                        // is enabled or not.
                        ObjectFactoryHelper<ServerCoreBI>.GetInstrance(SysLogChannel.GetInstrance(custConfigModel.CustId, custConfig.BranchNo,custConfigModel.ProductCode)).StopAll();
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
        }

        public void Shutdown()
        { 
            try
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                GC.Collect();
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null,ex);
            }
        }
        /// <summary>
        /// 配置更新
        /// </summary>
        private void FileSystemWatcher_EventHandler(object sender, FileSystemEventArgs e)
        {
            try
            {
                // The wait runs on the event's own thread before the lock is taken, so each event
                // sleeps its own 20 seconds and then queues on lockObj.
                System.Threading.Thread.Sleep(20000);//延迟20秒执行，等待文件操作完成
                SysLogHelper.Info(null, "FileSystemWatcher", "winservice下触发配置更新");
                lock (lockObj)
                {
                    // The new list is what is on disk now; the old list is the configuration
                    // currently loaded and running.
                    List<CustConfigModel> listNewCustConfigModel = CustConfigHelper.GetInstranceByFile();
                    List<CustConfigModel> listOldCustConfigModel = CustConfigHelper.GetInstrance();
                    //更新（启用或停用）配置
                    List<SysLogChannel> listStartChannelBi = new List<SysLogChannel>();
                    List<SysLogChannel> listStopChannelBi = new List<SysLogChannel>();
                    foreach (var newCustConfigModel in listNewCustConfigModel)
                    {
                        foreach (var newCustConfig in newCustConfigModel.CustConfigBrs)
                        {
                            // Stays null when no old branch matches both CustId and BranchNo; the
                            // outer loop stops early only once a non-empty value is found.
                            string oldCustConfigIsEnable = null;
                            //老的在查进行查询是否匹配
                            foreach (var oldCustConfigModel in listOldCustConfigModel)
                            {
                                if (oldCustConfigModel.CustId == newCustConfigModel.CustId)
                                {
                                    foreach (var oldCustConfig in oldCustConfigModel.CustConfigBrs)
                                    {
                                        if (oldCustConfig.BranchNo == newCustConfig.BranchNo)
                                        {
                                            oldCustConfigIsEnable = oldCustConfig.CustSet.IsEnable;
                                            break;
                                        }
                                    }
                                    if (!String.IsNullOrEmpty(oldCustConfigIsEnable))
                                        break;
                                }
                            }
                            //无记录（由关闭到打开）|旧的停用|新的启用
                            if ((oldCustConfigIsEnable == null || oldCustConfigIsEnable == "0"))
                            {
                                // Reached when the old value is null or "0": for example, a branch
                                // that is absent or "0" in the old list and "1" in the new one is
                                // queued to start, while new "0" queues nothing.
                                if(newCustConfig.CustSet.IsEnable == "1")
                                    listStartChannelBi.Add(SysLogChannel.GetInstrance(newCustConfigModel.CustId, newCustConfig.BranchNo, newCustConfigModel.ProductCode));
                            }
                            //旧的何单位是启用的，但是新的为关闭的
                            else if ( oldCustConfigIsEnable == "1"
                                && newCustConfig.CustSet.IsEnable == "0")
                            {
                                // Reached only for old "1" and new "0"; equal values, or an old
                                // value other than null, "0" or "1", queue nothing.
                                listStopChannelBi.Add(SysLogChannel.GetInstrance(newCustConfigModel.CustId, newCustConfig.BranchNo, newCustConfigModel.ProductCode));
                            }
                        }
                    }
                    //删除（关闭）旧的CustConfigBrsModel有但是新的没有的
                    foreach (var oldCustConfigModel in listOldCustConfigModel)
                    {
                        foreach (var oldCustConfig in oldCustConfigModel.CustConfigBrs)
                        {
                            // Second pass: an old branch with no CustId and BranchNo match in the
                            // new file is queued to stop, for example a branch deleted from the
                            // JSON.
                            bool hasCustConfig = false;
                            //老的在查进行查询是否匹配
                            foreach (var newCustConfigModel in listNewCustConfigModel)
                            {
                                if (newCustConfigModel.CustId == oldCustConfigModel.CustId)
                                {
                                    foreach (var newCustConfig in newCustConfigModel.CustConfigBrs)
                                    {
                                        if (newCustConfig.BranchNo == oldCustConfig.BranchNo)
                                        {
                                            hasCustConfig = true;
                                            break;
                                        }
                                    }
                                    if (hasCustConfig)
                                        break;
                                }
                            }
                            //没有
                            if (!hasCustConfig)
                            {
                                //由于很有可能是程序启动或关闭的时候触发的FileSystemWatcher事件，.改成关闭操作，需要删除配置的方法来关闭
                                listStopChannelBi.Add(SysLogChannel.GetInstrance(oldCustConfigModel.CustId, oldCustConfig.BranchNo, oldCustConfigModel.ProductCode));
                            }
                        }
                    }
                    //重置配置
                    if (listStopChannelBi.Count > 0 || listStartChannelBi.Count > 0)
                    {
                        // The loaded configuration is replaced only when at least one branch
                        // changed, and before any Stop or Start call runs.
                        CustConfigHelper.ResetInstrance(listNewCustConfigModel);
                    }
                    //停用需要操作的服务
                    if (listStopChannelBi.Count > 0)
                    {
                        // Stops run before starts; here each channel gets Stop, whereas service
                        // shutdown uses StopAll.
                        foreach (var syslogChannel in listStopChannelBi)
                        {
                            SysLogHelper.Info(null, "FileSystemWatcher禁用服务", syslogChannel.Channel);
                            ObjectFactoryHelper<ServerCoreBI>.GetInstrance(syslogChannel).Stop();
                        }
                    }
                    //启用需要操作的服务
                    if (listStartChannelBi.Count > 0)
                    {
                        foreach (var syslogChannel in listStartChannelBi)
                        {
                            SysLogHelper.Info(null, "FileSystemWatcher启动服务", syslogChannel.Channel);
                            ObjectFactoryHelper<ServerCoreBI>.GetInstrance(syslogChannel).Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the handler returns, and any stops and starts that already
                // ran stay in effect.
                SysLogHelper.Error(null,ex);
            }
        }
    }
}
