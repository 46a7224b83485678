/*
 * Runs one channel's background services. Start first refreshes the channel's customer
 * configuration from the server, unless running as a service. It then fetches the enabled function
 * list, which decides whether the WCF duplex loops and the TCP socket loop start. After that it
 * runs the channel's SQL setup scripts on a background task, schedules Quartz jobs chosen by
 * product code and function flags, starts the process-wide REST hosts once, and triggers loan data
 * uploads. Every polling loop tests the shared _IsRunning flag, so Stop and StopAll clear it
 * before tearing down connections, jobs and hosts. Stop acts on this channel only, while StopAll
 * also shuts down the Quartz scheduler work and REST hosts for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Web;
using Selrolio.Model.Api;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Selrolio.BI.Sys;
using Selrolio.BI.Loan;
using Selrolio.BI.ZhongTai;
using Selrolio.Model.Api.Response;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 服务端核心服务
    /// </summary>
    public class ServerCoreBI
    {
        #region -- 成员变量  --
        /// <summary>
        /// 服务端模块是否工作中
        /// </summary>
        private bool _IsRunning = false; 
        /// <summary>
        /// 日志通道
        /// </summary>
        SysLogChannel _sysLogChannel;
        /// <summary>
        /// 服端通用处理方式（如果产品线也要这么处理的话）
        /// </summary>
        string _productCode;

        #region -- 启功主界面文字上方的回调方法（Action）  --
        /// <summary>
        /// 启动成功显示消息回调事件
        /// </summary>
        public Action<SysLogChannel, bool, string> UIMainNoticeCallBack;
        #endregion

        #region -- Wcf双工模式池管理  --
        /// <summary>
        /// Wcf双工模式
        /// </summary>
        WcfDuplexHelper _wcfHelper;

        /// <summary>
        /// 是否一个门店需要2个端口池的营销端
        /// </summary>
        bool _isCyravanMul = false;

        /// <summary>
        /// 是否一个门店需要2个端口池的传销端
        /// </summary>
        bool _isBossMul = false;
        #endregion

        #region -- Socket模式连接管理  --
        /// <summary>
        /// 客户端-服务端 Tcp协议
        /// </summary>
        TcpClientHelper _tcpClientHelper;
        #endregion

        #region -- Rest服务启功的成功或失败的回调方法  --
        /// <summary>
        /// Rest服务是否启功成功或失败的回调方法（可能不启，或报错）
        /// </summary>
        public Action<SysLogChannel, string, string, bool, string> UIMainRestStartEndCallBack;
        #endregion  
        #endregion

        #region -- - Methods  -- 
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sysLogChannel"></param>
        public ServerCoreBI(SysLogChannel sysLogChannel)
        {
            // No polling loop runs until Start sets the flag. _productCode is copied once here,
            // but the rest of the class reads _sysLogChannel.productCode directly, so a later
            // change to the channel's product code reaches only those direct reads.
            _IsRunning = false;
            _sysLogChannel = sysLogChannel;
            _productCode = sysLogChannel.productCode;
        }

        /// <summary>
        /// 启功
        /// </summary>
        public void Start()
        {
            #region -- 服务启动前（应该再配置前就有，就不能在此执行，只有当我在线配置时才改为再开始执行） --
            // The online configuration refresh runs only when ApplicationRunType.isServiceRun is
            // false; in service mode the configuration already loaded is used unchanged.
            if (!ApplicationRunType.isServiceRun)
            {
                // Failures inside this call are logged and swallowed, so Start goes on even when
                // the server reported the channel as already online and the channel was marked
                // disabled.
                UpdateCustConfigHelperByOnline();
            }
            #endregion


            //获取当前应用拥有的应用功能点
            List<GetApplicationFuncInfoResponse> CheckProduct = GetCurrErpWithApplication();

            // This must be set before the WCF and socket loops launch, because each loop tests
            // _IsRunning on entry and would exit at once if it were still false.
            _IsRunning = true;

            #region -- 挂载WCF用于退出图标消息的处理  --
            // A null function list (request failed or result rejected) makes both checks return
            // false, so neither WCF nor the socket starts for this channel.
            if (GetWcfCheck(CheckProduct))
            {
                RunWcfDuplex();
            }
            #endregion

            #region -- 挂载Socket用于事件消息的处理  --
            if (GetTcpCheck(CheckProduct))
            {
                RunSocket();
            }
            #endregion

            #region -- 更生成Sql脚本  --
            // Script execution runs on a thread-pool task and is not awaited. Its ReturnModel is
            // discarded, so script failures show only in the log, and the Quartz jobs and uploads
            // below may start before the scripts finish.
            Task.Factory.StartNew(() =>
            {
                RunSqlScriptAndOther();
            });
            #endregion

            #region -- 挂载Quartz任务调度  --
            RunQuartz();
            #endregion

            #region -- 启动Rest服务承载本地事件消息(兼容身份未工池PC应用程序无法及时知道)  --
            // RESTServiceHelper.IsHadFirstLoad is static, so only the first call in the process
            // starts hosts; later channels get an early success and reuse those hosts.
            RunRestService();
            #endregion

            #region -- 挂载数据上传主界面  （处理在线授信数据上传）  --
            RunDataUpload();
            #endregion

            #region -- 去掉登陆时所加载的缓存  --
            // Clears this channel's token cache entries, whose keys join the prefixes dwttoken#
            // and pdatoken# to the channel value, e.g. channel "S001" gives "dwttoken#S001". Stop
            // and StopAll repeat the same two removals.
            CacheHelper.Remove(null, "dwttoken#" + _sysLogChannel.Channel);
            CacheHelper.Remove(null, "pdatoken#" + _sysLogChannel.Channel);
            #endregion
        }

        /// <summary>
        /// 立即关闭所有
        /// </summary>
        public void Stop()
        {
            // Clearing the flag first lets each WCF and socket polling loop exit after its current
            // sleep, which can take up to 10 seconds because nothing interrupts Thread.Sleep.
            _IsRunning = false;

            #region -- 退出Wcf模式连接管理  --
            // Stops the WCF helper if one was created and resets the duplex status fields on the
            // monitor model.
            StopWcfDuplex();
            #endregion

            #region -- 退出Socket模式连接管理  --
            StopSocket();
            #endregion

            #region -- 挂载Quartz任务调度  --
            // Removes only the jobs keyed with this channel, leaving other channels' jobs and the
            // shared MiddlewareDailyTaskJob scheduled.
            StopQuartzForCurr();
            #endregion

            #region -- 退出Rest服务(兼容身份未工池PC应用程序无法及时知道)  --
            // For one channel this only marks the channel configuration as disabled; the REST
            // hosts are process-wide and stay up.
            StopRestServiceForCurr();
            #endregion

            #region -- 去掉登陆时所加载的缓存  --
            CacheHelper.Remove(null, "dwttoken#" + _sysLogChannel.Channel);
            CacheHelper.Remove(null, "pdatoken#" + _sysLogChannel.Channel);
            #endregion
        }

        /// <summary>
        /// 立即关闭所有（当前进程的进程中的所有通道的设置都存储了也一并处理了）
        /// </summary>
        public void StopAll()
        {
            // Follows the same order as Stop, but the Quartz and REST steps act on the whole
            // process instead of this channel.
            _IsRunning = false;

            #region -- 退出Wcf模式连接管理  --
            StopWcfDuplex();
            #endregion

            #region -- 退出Socket模式连接管理  --
            StopSocket();
            #endregion

            #region -- 挂载Quartz任务调度  --
            // StopQuartzForCurr removes jobs one key at a time, whereas this hands the whole
            // shutdown to QuartzHelper without a channel.
            StopQuartzForAll();
            #endregion

            #region -- 退出Rest服务(兼容身份未工池PC应用程序无法及时知道)  --
            // Stops the three web hosts held in static fields of RESTServiceHelper.
            StopRestServiceForAll();
            #endregion

            #region -- 去掉登陆时所加载的缓存  --
            CacheHelper.Remove(null, "dwttoken#" + _sysLogChannel.Channel);
            CacheHelper.Remove(null, "pdatoken#" + _sysLogChannel.Channel);
            #endregion  
        }
        #endregion

        #region -- 服务启动前（应该再配置前就有，就不能在此执行，只有当我在线配置时才改为再开始执行）  --

        /// <summary>
        /// （在线）根据产品线更新Config(门店编码是存储于服务器上，数据库编码也是存储于服务端--也应该避免存储到本地，如果只管理独立店是应该存储本地，就思想上没有统一)
        /// </summary>
        private void UpdateCustConfigHelperByOnline()
        {
            // Pulls the latest customer and branch data for this channel from the server and
            // merges it into the configuration tuple: Item1 holds customer fields, Item2 holds
            // branch fields and the CustSet function flags. Each early exit logs an error and
            // leaves the tuple unchanged, except the already-online case, which disables the
            // channel.
            try
            {
                Tuple<CustConfigModel, CustConfigBrsModel> custConfig = CustConfigHelper.GetCustConfig(_sysLogChannel);
                if (custConfig == null)
                {
                    SysLogHelper.Error(_sysLogChannel, "UpdateCustConfigHelperByOnline", ("助手通道值" + _sysLogChannel.Channel) + "未配置", "");
                    return;
                }
                // The serial number comes from the ERP database through the connection string on
                // Item2. An empty result stops the refresh, because the server lookup below is
                // keyed by that serial number.
                string serials = SysBI.InsertUpdateSeriaNo(_sysLogChannel.productCode, custConfig.Item2.SqlConStr);
                if (string.IsNullOrWhiteSpace(serials))
                {
                    SysLogHelper.Error(_sysLogChannel, "UpdateCustConfigHelperByOnline", "erp表内不存在云商的门店SeriaNo", "");
                    return;
                }
                var reqUrl = AppConfigHelper._baseUrl + "/api/base/ClientSync/GetNewCustBranch";
                var reqStr = new
                {
                    serialNo = serials
                };
                var getReqData = HttpHelper.PostHttp<DalvevioResult<CustBranchInfo>>(_sysLogChannel, reqUrl, reqStr);
                // Continues only when the transport succeeded, the result code is "0000" and data
                // is present. The ?. on Item2 keeps a missing body from throwing while the log
                // message is built; that message is then null.
                if (!getReqData.Item1 || getReqData.Item2?.code != "0000" || getReqData.Item2.data == null)
                {
                    SysLogHelper.Error(_sysLogChannel, "UpdateCustConfigHelperByOnline", getReqData.Item2?.msg, "");
                    return;
                }
                var resData = getReqData.Item2.data;
                // When the server reports the branch as already online, the channel is disabled by
                // setting IsEnable to "0" and nothing else is copied. The notice callback is
                // invoked with false as its flag.
                if (resData.IsOnline)
                {
                    UIMainNoticeCallBack?.Invoke(_sysLogChannel, false, _sysLogChannel.Channel + "已在助手上开启了");
                    custConfig.Item2.CustSet.IsEnable = "0";
                    return;
                }
                // Customer fields are overwritten from CustInfo and branch fields from BranchInfo.
                // ProductId lands in the config's ProductCode, but neither _productCode nor the
                // channel's productCode is changed by it.
                custConfig.Item1.CustName = resData.CustInfo.CustName;
                custConfig.Item1.OrganNo = resData.CustInfo.OrganNo;
                custConfig.Item1.Token = resData.CustInfo.Token;
                custConfig.Item1.Contacter = resData.CustInfo.Contact;
                custConfig.Item1.Mobile = resData.CustInfo.ContactPhone;
                custConfig.Item1.ProductCode = resData.CustInfo.ProductId;
                custConfig.Item1.ProductCodeExt = resData.CustInfo.ProductIdExt;
                custConfig.Item2.BranchNo = resData.BranchInfo.BranchId;
                // The channel's branchNo follows the server's branch id, trimmed, so the socket
                // login signature and later lookups use the server value. The comparison uses the
                // untrimmed id, so an id that differs only by surrounding spaces is still
                // reassigned.
                if (_sysLogChannel.branchNo != custConfig.Item2.BranchNo)
                {
                    _sysLogChannel.branchNo = custConfig.Item2.BranchNo.Trim();
                }
                custConfig.Item2.BranchName = resData.BranchInfo.BranchName;
                custConfig.Item2.BranchType = resData.BranchInfo.BranchType;
                custConfig.Item2.BranchDescription = resData.BranchInfo.BranchDescription;
                custConfig.Item2.ShopAddress = resData.BranchInfo.BranchAddress;
                var reqFuncInfo = resData.CustFuncinfo;
                // The BOSS, SUPPLY, SCREEN and DATACUBEAPPK flags become "1" only when a matching
                // entry exists with Status 1; a missing entry or any other status gives "0".
                // FirstOrDefault means only the first entry of each type counts.
                var isBoosApp = reqFuncInfo.Where(r => r.FuncType == EnumFuncType.BOSS).FirstOrDefault();
                custConfig.Item2.CustSet.BoosApp = isBoosApp?.Status == 1 ? "1" : "0";
                var isSupplyApp = reqFuncInfo.Where(r => r.FuncType == EnumFuncType.SUPPLY).FirstOrDefault();
                custConfig.Item2.CustSet.SupplyApp = isSupplyApp?.Status == 1 ? "1" : "0";
                var isScreenApp = reqFuncInfo.Where(r => r.FuncType == EnumFuncType.SCREEN).FirstOrDefault();
                custConfig.Item2.CustSet.ScreenApp = isScreenApp?.Status == 1 ? "1" : "0";
                var isDatacubeApp = reqFuncInfo.Where(r => r.FuncType == EnumFuncType.DATACUBEAPPK).FirstOrDefault();
                custConfig.Item2.CustSet.DatacubeApp = isDatacubeApp?.Status == 1 ? "1" : "0";
                var isCYRAVANApp = reqFuncInfo.Where(r => r.FuncType == EnumFuncType.CYRAVAN).FirstOrDefault();
                // CYRAVAN works the other way: it becomes "0" only when an entry exists with
                // Status 0, so a missing entry or any other status gives "1". For example, an
                // empty function list leaves BoosApp "0" but CYRAVANApp "1".
                custConfig.Item2.CustSet.CYRAVANApp = isCYRAVANApp?.Status == 0 ? "0" : "1";
                // The configuration files are rewritten only when
                // CustConfigHelper.IsLastCustConfig returns true for this customer id and branch;
                // otherwise the changes stay in memory.
                if (CustConfigHelper.IsLastCustConfig(_sysLogChannel.custId, custConfig.Item2.BranchNo))
                {
                    CustConfigHelper.UpdateCustConfigFile();
                    CustConfigHelper.UpdateCustSetFile();
                }
                // Writes the customer id back into the ERP database through the same connection
                // string used for the serial number lookup.
                SysBI.InsertUpdateCustNo(_sysLogChannel.productCode, custConfig.Item2.SqlConStr, custConfig.Item1.CustId);
            }
            catch (Exception ex)
            {
                // Any exception, including a null function list or a null CustInfo or BranchInfo
                // in the server data, is logged and ends the refresh. Fields copied before the
                // exception keep their new values.
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        #endregion

        #region -- 获取当前应用拥有的应用功能点  --
        /// <summary>
        /// 获取当前应用拥有的应用功能点（在线）
        /// </summary>
        /// <returns></returns>
        public List<GetApplicationFuncInfoResponse> GetCurrErpWithApplication()
        {
            #region -- 在线获取  --
            // Returns the server's function points for this customer, or null when the request
            // fails or the result is not OK; GetWcfCheck and GetTcpCheck treat null as nothing
            // enabled. The body is built by concatenation, so custId 123 gives {"CustId":123}.
            string url = AppConfigHelper._baseUrl + "/api/base/ClientSync/NewGetApplicationFuncInfo";
            Tuple<bool, string> data = HttpHelper.PostHttp(_sysLogChannel, url, "{\"CustId\":" + _sysLogChannel.custId.ToString() + "}");
            if (data.Item1)
            {
                // The parsed result must report IsOk and carry non-null data; a rejected or empty
                // result falls through to return null.
                DalvevioResult<List<GetApplicationFuncInfoResponse>> rtnModel = JsonHelper.ToJsonT<DalvevioResult<List<GetApplicationFuncInfoResponse>>>(data.Item2);
                if (rtnModel.IsOk && rtnModel.data != null)
                {
                    return rtnModel.data;
                }
            }
            else
            {
                // Only transport failures reach the main UI notice; a rejected or empty result
                // returns null without a notice.
                UIMainNoticeCallBack?.Invoke(_sysLogChannel, false, data.Item2);
            }
            return null;
            #endregion
        }
        #endregion

        #region -- Wcf模式连接管理  --
        /// <summary>
        /// Returns true on the first entry with Status 1 whose type is CASHIER, CYRAVAN, BOSSTHIRD
        /// or SUPPLY, or whose type is BOSS when the product code is neither "0" nor "17". Entries
        /// with any other status are ignored. Example: a list holding only an enabled BOSS entry
        /// under product code "17" gives false.
        /// </summary>
        public bool GetWcfCheck(List<GetApplicationFuncInfoResponse> CheckProduct)
        {
            if (CheckProduct == null)
            {
                return false;
            }
            foreach (var item in CheckProduct)
            {
                if (item.FuncType == EnumFuncType.BOSS && item.Status == 1 && _sysLogChannel.productCode != "0" && _sysLogChannel.productCode != "17")
                {
                    return true;
                }
                if (item.FuncType == EnumFuncType.CASHIER && item.Status == 1)
                {
                    return true;
                }
                if (item.FuncType == EnumFuncType.CYRAVAN && item.Status == 1)
                {
                    return true;
                }
                if (item.FuncType == EnumFuncType.BOSSTHIRD && item.Status == 1)
                {
                    return true;
                }
                if (item.FuncType == EnumFuncType.SUPPLY && item.Status == 1)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region -- Socket模式管理  --
        /// <summary>
        /// 是否需要Socket，还是采用定时轮询方案
        /// </summary>
        /// <returns></returns>
        public bool GetTcpCheck(List<GetApplicationFuncInfoResponse> CheckProduct)
        {
            // Socket mode is used when CYRAVAN, BOSSTHIRD or CATERING is present with Status 1;
            // any other list, including a null one, gives false and no socket is opened.
            if (CheckProduct == null)
            {
                return false;
            }
            foreach (var item in CheckProduct)
            {
                if (item.FuncType == EnumFuncType.CYRAVAN && item.Status == 1)
                {
                    return true;
                }
                if (item.FuncType == EnumFuncType.BOSSTHIRD && item.Status == 1)
                {
                    return true;
                }
                if (item.FuncType == EnumFuncType.CATERING && item.Status == 1)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region -- Wcf实现模块  -- 
        /// <summary>
        /// Wcf与服务端的双工模式
        /// </summary>
        private void RunWcfDuplex()
        {
            #region -- 是否一个门店需要2个端口池配置(可不配置，就是同一个端口)  --
            // This must run before the loops below, because the Cyravan and Boss flags it sets
            // decide which extra loops start. A failed settings request leaves both flags as they
            // were, false after construction or StopWcfDuplex, so only the main loop runs.
            SetCyravanOrBossWcfMulConfig();
            #endregion

            // StopWcfDuplex later calls Stop on this same field, so it must hold the helper these
            // loops use.
            _wcfHelper = ObjectFactoryHelper<WcfDuplexHelper>.GetInstrance(_sysLogChannel);

            #region -- 初始化界面模块  --
            UIMainMonitorModel uiMainMonitor = ObjectFactoryHelper<UIMainMonitorModel>.GetInstrance(_sysLogChannel);
            // The monitor model for this channel is reset to 0 so the UI shows the duplex link as
            // down until the first login attempt finishes.
            uiMainMonitor.IsDuplexWorking = 0;
            #endregion
            // Every loop logs in with the channel value as its key, and the extra pools add a
            // suffix. Channel "S001", for example, may also use "S001#Cyravan#1",
            // "S001#Cyravan#2", "S001#Boss#1" and "S001#Boss#2".
            string serialNo = _sysLogChannel.Channel;
            // The loop runs through the delegate's BeginInvoke and retries the login every 10
            // seconds while _IsRunning is true. Each pass writes 1 or 0 to its own monitor field
            // and logs that value; the first attempt happens before any sleep.
            new Action(() =>
            {
                while (_IsRunning)
                {
                    bool result = _wcfHelper.LoginBranchByKeyMul(serialNo);
                    #region -- 模拟Wcf是否处理正常  --
                    uiMainMonitor.IsDuplexWorking = result ? 1 : 0;
                    SysLogHelper.Warn(_sysLogChannel, "Wcf:", uiMainMonitor.IsDuplexWorking.ToString());
                    #endregion

                    System.Threading.Thread.Sleep(10000);
                }
            }).BeginInvoke(null, null);

            // The two Cyravan loops start only when the server setting CYRAVANWcfMulModel is "1".
            // They report through IsCyravan1DuplexWorking and IsCyravan2DuplexWorking.
            if (_isCyravanMul)
            {
                new Action(() =>
                {
                    while (_IsRunning)
                    {
                        bool result = _wcfHelper.LoginBranchByKeyMul(serialNo + "#Cyravan#1");
                        #region -- 模拟Wcf是否处理正常  --
                        uiMainMonitor.IsCyravan1DuplexWorking = result ? 1 : 0;
                        SysLogHelper.Warn(_sysLogChannel, "Wcf:cyravan1", uiMainMonitor.IsCyravan1DuplexWorking.ToString());
                        #endregion

                        System.Threading.Thread.Sleep(10000);
                    }
                }).BeginInvoke(null, null);

                new Action(() =>
                {
                    while (_IsRunning)
                    {
                        bool result = _wcfHelper.LoginBranchByKeyMul(serialNo + "#Cyravan#2");
                        #region -- 模拟Wcf是否处理正常  --
                        uiMainMonitor.IsCyravan2DuplexWorking = result ? 1 : 0;
                        SysLogHelper.Warn(_sysLogChannel, "Wcf:cyravan2", uiMainMonitor.IsCyravan2DuplexWorking.ToString());
                        #endregion

                        System.Threading.Thread.Sleep(10000);
                    }
                }).BeginInvoke(null, null);
            }

            // The same pattern for the Boss pools, controlled by BossWcfMulModel and reported
            // through IsBoss1DuplexWorking and IsBoss2DuplexWorking.
            if (_isBossMul)
            {
                new Action(() =>
                {
                    while (_IsRunning)
                    {
                        bool result = _wcfHelper.LoginBranchByKeyMul(serialNo + "#Boss#1");
                        #region -- 模拟Wcf是否处理正常  --
                        uiMainMonitor.IsBoss1DuplexWorking = result ? 1 : 0;
                        SysLogHelper.Warn(_sysLogChannel, "Wcf:boss1", uiMainMonitor.IsBoss1DuplexWorking.ToString());
                        #endregion

                        System.Threading.Thread.Sleep(10000);
                    }
                }).BeginInvoke(null, null);

                new Action(() =>
                {
                    while (_IsRunning)
                    {
                        bool result = _wcfHelper.LoginBranchByKeyMul(serialNo + "#Boss#2");
                        #region -- 模拟Wcf是否处理正常  --
                        uiMainMonitor.IsBoss2DuplexWorking = result ? 1 : 0;
                        SysLogHelper.Warn(_sysLogChannel, "Wcf:boss2", uiMainMonitor.IsBoss2DuplexWorking.ToString());
                        #endregion

                        System.Threading.Thread.Sleep(10000);
                    }
                }).BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// 设置营销端或传销端是否采用的连接池有2个(可没有配者，即正常的只有1个，就不是一个门店需要2个端口池，）  --
        /// 这样保证就没有配置问题或配置错误可以致系统运行不起来的问题
        /// </summary>
        private void SetCyravanOrBossWcfMulConfig()
        {
            try
            {
                // Requests both settings in one call by passing the two VarId names joined by a
                // comma; the response list is then searched for each name separately.
                Tuple<bool, string> data = HttpHelper.PostHttp(_sysLogChannel, AppConfigHelper._baseUrl + "/api/base/Manage/GetSysSettingList", JsonHelper.ToJsonStr(new
                {
                    CustId = _sysLogChannel.custId,
                    VarId = "CYRAVANWcfMulModel,BossWcfMulModel"
                }));
                if (data.Item1)
                {
                    WCFResult<List<syssetting>> rtnModel = JsonHelper.ToJsonT<WCFResult<List<syssetting>>>(data.Item2);
                    // Only an exact VarValue of "1" enables a mode. A missing setting, null data
                    // or any other value leaves the flag unchanged.
                    if (rtnModel.data?.FirstOrDefault(x => x.VarId == "CYRAVANWcfMulModel")?.VarValue == "1")
                    {
                        _isCyravanMul = true;
                    }
                    if (rtnModel.data?.FirstOrDefault(x => x.VarId == "BossWcfMulModel")?.VarValue == "1")
                    {
                        _isBossMul = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, so a bad response or parse error leaves single-pool
                // mode in place.
                SysLogHelper.Error(_sysLogChannel, "SetCyravanOrBossWcfMulConfig", ex.Message, "");
            }
        }

        /// <summary>
        /// 退出Wcf模式连接管理
        /// </summary>
        private void StopWcfDuplex()
        {
            // Both flags are cleared so the next Start reads them from the server again instead of
            // keeping the previous values.
            _isCyravanMul = false;
            _isBossMul = false;
            if (_wcfHelper != null)
            {
                // _wcfHelper is null when WCF was never enabled for this channel; only the monitor
                // fields are reset then.
                _wcfHelper.Stop();
            }

            #region -- 模拟Wcf是否处理正常  --
            UIMainMonitorModel uiMainMonitor = ObjectFactoryHelper<UIMainMonitorModel>.GetInstrance(_sysLogChannel);

            if (uiMainMonitor.IsDuplexWorking == 1)
            {
                uiMainMonitor.IsDuplexWorking = 0;
            }
            // The second pool's field is cleared only when the first pool's field reads 1; the
            // Boss pair follows the same rule.
            if (uiMainMonitor.IsCyravan1DuplexWorking == 1)
            {
                uiMainMonitor.IsCyravan1DuplexWorking = 0;
                uiMainMonitor.IsCyravan2DuplexWorking = 0;
            }
            if (uiMainMonitor.IsBoss1DuplexWorking == 1)
            {
                uiMainMonitor.IsBoss1DuplexWorking = 0;
                uiMainMonitor.IsBoss2DuplexWorking = 0;
            }
            #endregion
        }
        #endregion

        #region -- Socket实现模块  -- 
        /// <summary>
        /// Socket服务端连接池管理
        /// </summary>
        private ReturnModel<string> RunSocket()
        {
            // Connects once, then checks the link every 10 seconds with SocketPing and rebuilds
            // the connection whenever the ping fails. The loop ends after _IsRunning is cleared,
            // and the method returns null in every path.
            InitSocket();
            new Action(() =>
            {
                while (_IsRunning)
                {
                    System.Threading.Thread.Sleep(10000);
                    // _IsRunning is tested again after the sleep so that a Stop during the wait
                    // does not trigger a reconnect.
                    if (_IsRunning && !SocketPing())
                    {
                        InitSocket();
                    }
                }
            }).BeginInvoke(null, null);
            return null;
        }

        /// <summary>
        /// 初始化socket
        /// </summary>
        private void InitSocket()
        {
            try
            {
                SysLogHelper.Debug(_sysLogChannel, "InitSocket", "begin");
                // Init receives the configured server address, the port converted from its config
                // string, and the values 10 and 0. The handlers attach to the TcpCliet exposed
                // after Init, so login is sent from TcpCliet_ConnectedServer once a connection is
                // made.
                _tcpClientHelper = ObjectFactoryHelper<TcpClientHelper>.GetInstrance(_sysLogChannel);
                _tcpClientHelper.Init(AppConfigHelper._tcpServerIp, ConvertHelper.To<int>(AppConfigHelper._tcpServerPort), 10, 0);
                _tcpClientHelper.TcpCliet.ConnectedServer += new Lib.Imps.Tcp.NetEvent(TcpCliet_ConnectedServer);
                _tcpClientHelper.TcpCliet.ReceivedDatagram += new Lib.Imps.Tcp.NetEvent(TcpCliet_ReceivedDatagram);
                SysLogHelper.Debug(_sysLogChannel, "InitSocket", "end");
            }
            catch (Exception ex)
            {
                // A failed init is only logged; the next reconnect attempt comes from the ping
                // loop in RunSocket.
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// socket 联接成功
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void TcpCliet_ConnectedServer(object sender, Lib.Imps.Tcp.NetEventArgs e)
        {
            // The sign is MD5 applied twice to "BranchNo={0}&CustId={1}" filled from the channel,
            // e.g. "BranchNo=01&CustId=123". SocketPing builds the same sign, so the two must
            // change together.
            string sign = EncryptHelper2.EnMD5(EncryptHelper2.EnMD5(string.Format("BranchNo={0}&CustId={1}", _sysLogChannel.branchNo, _sysLogChannel.custId)));
            // The login line is the word Login, a space, a JSON object holding CustId as a bare
            // number plus BranchNo, Sign and an empty SerialNo, then CRLF. The doubled braces in
            // the format string produce literal braces.
            _tcpClientHelper.SendText(string.Format("Login {{\"CustId\":{0},\"BranchNo\":\"{1}\",\"Sign\":\"{2}\",\"SerialNo\":\"{3}\"}}\r\n", _sysLogChannel.custId, _sysLogChannel.branchNo, sign, ""));
        }

        /// <summary>
        /// socket 接收数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void TcpCliet_ReceivedDatagram(object sender, Lib.Imps.Tcp.NetEventArgs e)
        {
            // The datagram is read as "cmd payload [id [orderType serialNo]]" with an optional
            // trailing CRLF. The payload is Base64-decoded and handed, with the parsed numbers and
            // serial number, to SocketResolver.ExecuteCommand.
            SysLogHelper.Debug(_sysLogChannel, "socket", e.Client.Datagram);
            try
            {
                // With no space in the datagram, IndexOf returns -1 and Substring throws, and the
                // catch below logs it; a message therefore needs at least one space to be
                // dispatched.
                int commIdx = e.Client.Datagram.IndexOf(" ");
                string cmd = e.Client.Datagram.Substring(0, commIdx);
                int endIndex = e.Client.Datagram.IndexOf("\r\n");
                // Without a CRLF, the rest of the datagram is taken. Example: "Order X 15 2
                // S1\r\n" gives cmd "Order" and body "X 15 2 S1", which splits into payload "X",
                // id 15, orderType 2 and serialNo "S1".
                int index = endIndex == -1 ? e.Client.Datagram.Length : endIndex;
                string body = e.Client.Datagram.Substring(commIdx + 1, index - commIdx - 1);
                string[] arr = body.Split(' ');
                string sendBody = string.Empty;
                int id = 0;
                int orderType = 0;
                string serialNo = "";

                // With two or three parts, only the payload and id are used, so a lone third part
                // is ignored. With one part, the whole body is the payload. A non-numeric id or
                // orderType becomes 0.
                if (arr.Length >= 2)
                {
                    sendBody = arr[0];
                    id = ConvertHelper.To<int>(arr[1], 0);
                    if (arr.Length >= 4)
                    {
                        orderType = ConvertHelper.To<int>(arr[2], 0);
                        serialNo = arr[3];
                    }
                }
                else
                {
                    sendBody = body;
                }
                sendBody = EncryptHelper2.DeBase64String(sendBody);
                // A decoded payload equal to "ok" is dropped without dispatch.
                if (sendBody == "ok") return;
                SocketResolver.ExecuteCommand(cmd, sendBody, id, orderType, serialNo, _sysLogChannel);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
   
        /// <summary>
        /// socket ping
        /// </summary>
        /// <returns></returns>
        public bool SocketPing()
        {
            try
            {
                // Returns the SendText result and logs it as 1 or 0. On an exception the
                // connection is closed and false is returned, so RunSocket reinitializes on its
                // next pass.
                string sign = EncryptHelper2.EnMD5(EncryptHelper2.EnMD5(string.Format("BranchNo={0}&CustId={1}", _sysLogChannel.branchNo, _sysLogChannel.custId)));
                bool result = _tcpClientHelper.SendText(string.Format("Ping {{\"CustId\":{0},\"BranchNo\":\"{1}\",\"Sign\":\"{2}\",\"SerialNo\":\"{3}\"}}\r\n", _sysLogChannel.custId, _sysLogChannel.branchNo, sign, ""));
                SysLogHelper.Warn(_sysLogChannel, "Socket", result ? "1" : "0");
                return result;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                _tcpClientHelper.CloseConnect();
            }
            return false;
        }

        /// <summary>
        /// 退出Socket模式
        /// </summary>
        public void StopSocket()
        {
            // The helper is null when the socket was never started for this channel.
            if (_tcpClientHelper != null)
            {
                _tcpClientHelper.CloseConnect();
            }
        }
        #endregion

        #region -- 生成服务端必备的数据脚本，因为服务中没有  --
        /// <summary>
        /// 生成数据脚本和补漏功能
        /// </summary>
        private ReturnModel<string> RunSqlScriptAndOther()
        {
            // Loads the channel configuration and the ERP item settings for _productCode, builds
            // the ordered list of script files, and runs each file batch by batch. A failing batch
            // is logged and marked in rtnModel with code "-9", but the remaining batches and files
            // still run. A statement longer than 1000 characters is cut to its first 999 in the
            // log.
            ReturnModel<string> rtnModel = new ReturnModel<string>();
            try
            {
                SysLogHelper.Debug(_sysLogChannel, "数据上传作业-InitScript", "开始");
                //读取下载的脚本列表
                Tuple<CustConfigModel, CustConfigBrsModel> custConfig = CustConfigHelper.GetCustConfig(_sysLogChannel);
                ErpItemSetModel erpConfig = AppConfigHelper.GetErpItemSet(_productCode);
                List<string> sqlPathList = GetSqlPath(custConfig, erpConfig);
                if (sqlPathList != null && sqlPathList.Count > 0)
                {
                    //获取执行Sql文件
                    var baseDI = ObjectFactoryHelper<DI.BaseDI>.GetInstrance(_sysLogChannel);
                    foreach (string sqlPath in sqlPathList)
                    {
                        try
                        {
                            SysLogHelper.Debug(_sysLogChannel, "开始执行文件:", sqlPath);
                            // Paths are resolved against the service directory, and a blank file
                            // is skipped.
                            string sqlCmd = FileHelper.ReadAllText(FileHelper.GetCurrentServicePath(sqlPath), true);
                            if (string.IsNullOrWhiteSpace(sqlCmd))
                            {
                                continue;
                            }
                            string[] arrScript = GetScriptBatch(sqlCmd);
                            int currentScript = -1;
                            foreach (var s in arrScript)
                            {
                                if (String.IsNullOrEmpty(s)) continue;
                                currentScript++;
                                try
                                {
                                    // Each batch is sent as its own command through the channel's
                                    // BaseDI instance.
                                    baseDI.ExecuteNonQuery(s, null, true, false);
                                }
                                catch (Exception ex)
                                {
                                    SysLogHelper.Error(_sysLogChannel, "初始化脚本语句执行错误", ex.Message + (s.Length > 1000 ? s.Substring(0, 999) : s), ex.StackTrace);
                                    CommonDealReturnModel.Fail(rtnModel, "-9", ex.Message);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            SysLogHelper.Error(_sysLogChannel, ex);
                            CommonDealReturnModel.Fail(rtnModel, "-9", ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
                CommonDealReturnModel.Fail(rtnModel, "-9", ex.Message);
            }
            return rtnModel;
        }

        /// <summary>
        /// 获取当前的执行脚本的路径（后面或因产品线不同，而需要执行额外的sql脚本服务）
        /// </summary>
        /// <returns></returns>
        private List<string> GetSqlPath(Tuple<CustConfigModel, CustConfigBrsModel> custConfig, ErpItemSetModel erpConfig)
        {
            // Builds the scripts in the order they will run: base init, merchant assistant,
            // supply, cloud order, ERP, loan, visualization, cloud order business, boss, and data
            // cube. A null configuration gives an empty list, and an exception returns the entries
            // collected so far.
            List<string> sqlPathList = new List<string>();
            if (custConfig == null)
            {
                return sqlPathList;
            }


            try
            {
                #region -- 生成软件基础脚本  --
                if (!string.IsNullOrWhiteSpace(erpConfig.InitDBScriptUrl))
                {
                    #region -- 更新IsZhongTai  --
                    // For product codes "2" and "27", an IsZhongTai of "0" is flipped to "1" in
                    // memory when ZhongTaiBI.UpdateFlagForIsZhongTai succeeds, so the ZT variant
                    // is picked in this same run.
                    if (_productCode == "2" || _productCode == "27")
                    {
                        if (custConfig.Item2.CustSet?.IsZhongTai == "0")
                        {
                            if (ZhongTaiBI.UpdateFlagForIsZhongTai(_sysLogChannel))
                            {
                                custConfig.Item2.CustSet.IsZhongTai = "1";
                            }
                        }
                    }
                    #endregion

                    if (custConfig.Item2.CustSet?.IsZhongTai == "1" && (_productCode == "2" || _productCode == "27"))
                    {
                        // The ZT variant is derived by renaming, e.g. "Sql/Init_GBK.sql" becomes
                        // "Sql/Init_GBK_ZT.sql". A path without "Init_GBK.sql" is added unchanged.
                        sqlPathList.Add(erpConfig.InitDBScriptUrl.Replace("Init_GBK.sql", "Init_GBK_ZT.sql"));
                    }
                    else
                    {
                        sqlPathList.Add(erpConfig.InitDBScriptUrl);
                    }
                }
                #endregion

                #region -- 营销端的脚本  --
                if (!string.IsNullOrWhiteSpace(erpConfig.MerchantAssistantSqlUrl))
                {
                    sqlPathList.Add(erpConfig.MerchantAssistantSqlUrl);
                }
                #endregion  

                #region -- 供应链平台的下单脚本  --
                if (custConfig.Item2?.CustSet?.SupplyApp == "1")
                {
                    if (!string.IsNullOrWhiteSpace(erpConfig.CloudSupplyScriptUrl))
                    {
                        sqlPathList.Add(erpConfig.CloudSupplyScriptUrl);
                    }
                }
                #endregion

                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderScriptUrl))
                {
                    // The cloud order script is skipped only for product code "1" on a sub-branch;
                    // every other product code, and product "1" on other branch types, gets it.
                    if (_productCode != "1" || !BranchType.IsBranchTypeSubBr(custConfig.Item2.BranchType))
                    {
                        sqlPathList.Add(erpConfig.CloudOrderScriptUrl);
                    }
                }


                if (!string.IsNullOrWhiteSpace(erpConfig.ERPScripUrl))
                {
                    sqlPathList.Add(erpConfig.ERPScripUrl);
                }

                #region -- 量贩标配才存储借记单（记录当下价格）  --
                // The three loan scripts are added only for HQ or single-store branch types, each
                // one only when its path is configured.
                if (BranchType.IsBranchTypeHQOrSingle(custConfig.Item2.BranchType))
                {
                    if (!string.IsNullOrWhiteSpace(erpConfig.LoanDataScript))
                    {
                        sqlPathList.Add(erpConfig.LoanDataScript);
                    }

                    if (!string.IsNullOrWhiteSpace(erpConfig.XdlLoanDataScript))
                    {
                        sqlPathList.Add(erpConfig.XdlLoanDataScript);
                    }

                    if (!string.IsNullOrWhiteSpace(erpConfig.FinanceLoanDataScript))
                    {
                        sqlPathList.Add(erpConfig.FinanceLoanDataScript);
                    }
                }
                #endregion

                #region -- 量贩可视化报表才需要  --
                if (custConfig.Item2?.CustSet?.ScreenApp == "1")
                {
                    if (!string.IsNullOrWhiteSpace(erpConfig.VisualizationReportScript))
                    {
                        sqlPathList.Add(erpConfig.VisualizationReportScript);
                    }
                }
                #endregion

                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusiness))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusiness);
                }

                #region -- 量贩管理脚本  --
                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusinessDI))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusinessDI);
                }
                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusinessPI))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusinessPI);
                }
                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusinessPO))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusinessPO);
                }
                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusinessPQ))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusinessPQ);
                }
                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusinessYH))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusinessYH);
                }
                if (!string.IsNullOrWhiteSpace(erpConfig.CloudOrderBusinessDS))
                {
                    sqlPathList.Add(erpConfig.CloudOrderBusinessDS);
                }
                #endregion

                #region -- 传销平台的脚本区分开总部的和门店的  --
                // With the boss app on, product "1" at an HQ or single store takes
                // MainShopScriptUrl, and every other case takes ScriptUrl.
                if (custConfig.Item2?.CustSet?.BoosApp == "1")
                {
                    if (_productCode == "1" && BranchType.IsBranchTypeHQOrSingle(custConfig.Item2.BranchType))
                    {
                        if (!string.IsNullOrWhiteSpace(erpConfig.MainShopScriptUrl))
                        {
                            sqlPathList.Add(erpConfig.MainShopScriptUrl);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(erpConfig.ScriptUrl))
                        {
                            sqlPathList.Add(erpConfig.ScriptUrl);
                        }
                    }
                }
                #endregion

                #region -- 数据魔方脚本  --
                if (custConfig.Item2?.CustSet?.DatacubeApp == "1")
                {
                    if (!string.IsNullOrWhiteSpace(erpConfig.CurrencyReportScript))
                    {
                        sqlPathList.Add(erpConfig.CurrencyReportScript);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return sqlPathList;
        }

        #region 获得执行的脚本

        /// <summary>
        /// 批量执行
        /// </summary>
        /// <param name="sqlCmd"></param>
        /// <returns></returns>
        private string[] GetScriptBatch(string sqlCmd)
        {
            // Splits SQL text into batches: block comments are stripped first, then the text is
            // split on GO separators, and a trailing GO is trimmed from each piece. A null input
            // gives an empty array.
            if (sqlCmd == null) return new string[] { };
            var openStart = "/*";
            var openEnd = "*/";
            var builder = new System.Text.StringBuilder(sqlCmd);
            //替换注释
            var openStartIndex = sqlCmd.IndexOf(openStart);
            var openEndIndex = sqlCmd.IndexOf(openEnd);
            while (openStartIndex != -1 && openEndIndex != -1)
            {
                if (openStartIndex < openEndIndex)
                {
                    builder = builder.Remove(openStartIndex, (openEndIndex - openStartIndex) + 2);
                    openStartIndex = builder.ToString().IndexOf(openStart);
                    openEndIndex = builder.ToString().IndexOf(openEnd);
                }
                else
                {
                    openEndIndex = builder.ToString().IndexOf(openEnd, openStartIndex);
                }
            }
            sqlCmd = builder.ToString();
            // GO matches in any letter case when it starts the text or follows whitespace, and is
            // followed by a space, CRLF or tab. The CRLF before GO stays in the previous piece,
            // and zero-length pieces are removed.
            var arr = System.Text.RegularExpressions.Regex.Split(sqlCmd, @"(?<!\S)[Gg][Oo](?: |\r\n|\t)")
                .Where(x => x.Length > 0).ToArray();
            for (int i = 0; i < arr.Length; i++)
            {
                // A GO at the very end has nothing after it, so the split leaves it attached;
                // these checks strip a final "\r\nGO" or " GO". Example: "A\r\nGO\r\nB\r\nGO"
                // splits into "A\r\n" and "B\r\nGO", and the second piece becomes "B".
                if (arr[i].ToUpper().EndsWith("\r\nGO"))
                {
                    arr[i] = arr[i].Remove(arr[i].ToUpper().LastIndexOf("\r\nGO"), "\r\nGO".Length);
                }
                if (arr[i].ToUpper().EndsWith(" GO"))
                {
                    arr[i] = arr[i].Remove(arr[i].ToUpper().LastIndexOf(" GO"), " GO".Length);
                }
            }
            return arr;
        }
        #endregion
        #endregion

        #region -- Rest服务启功模块 兼容身份未工池PC应用程序无法及时知道 --

        /// <summary>
        /// 启动Rest服务,启动的最新的进程
        /// </summary>
        /// <returns>返回结果：Success 表示是否启动成功，Message 为通知给用户的启动信息</returns>
        public ReturnModel<string> RunRestService()
        {
            // Starts the REST hosts at most once per process, guarded by the static
            // RESTServiceHelper.IsHadFirstLoad. The flag is set before the configuration is
            // checked, so a missing configuration is not retried by later calls in the same
            // process.
            ReturnModel<string> model = new ReturnModel<string>();
            if (RESTServiceHelper.IsHadFirstLoad)
            {
                return CommonDealReturnModel.Success(model, "服务加载过了");
            }
            RESTServiceHelper.IsHadFirstLoad = true;
            CustSetComModel custSetCom = CustConfigHelper.GetCustSetComInstrance();
            // RestIP and RestPort must both be non-blank, otherwise the call logs and returns a
            // failure with code "-9". When RestIsRuning is not "1", no host is started and the
            // model is returned as created.
            if (!string.IsNullOrWhiteSpace(custSetCom?.RestIP))
            {
                if (!string.IsNullOrWhiteSpace(custSetCom?.RestPort))
                {
                    if (custSetCom.RestIsRuning == "1")
                    {
                        try
                        {
                            string pdaserviceUrl = string.Format("http://{0}:{1}/kmservice", custSetCom.RestIP, int.Parse(custSetCom.RestPort));
                            RESTServiceHelper.HostPDA = RESTServiceHelper.CreateOrStartWebHost(typeof(IPDAService), typeof(PDAServiceImpl), pdaserviceUrl);

                            string braserviceUrl = string.Format("http://{0}:{1}/merchantassistant", custSetCom.RestIP, int.Parse(custSetCom.RestPort));
                            RESTServiceHelper.HostCyravan1 = RESTServiceHelper.CreateOrStartWebHost(typeof(IMerchantAssistantService), typeof(MerchantAssistantServceImpl), braserviceUrl);


                            string braserviceUrl2 = string.Format("http://{0}:{1}/merchantassistant2", custSetCom.RestIP, int.Parse(custSetCom.RestPort));
                            RESTServiceHelper.HostCyravan2 = RESTServiceHelper.CreateOrStartWebHost(typeof(IMerchantAssistantService2), typeof(MerchantAssistantServiceImp2), braserviceUrl2);
                            // IsRestWorking is set only after all three hosts were created without
                            // an exception.
                            UIMainMonitorModel.IsRestWorking = true;
                            CommonDealReturnModel.Success(model, "启功成功");
                        }
                        catch (Exception ex)
                        {
                            SysLogHelper.Error(null, ex);
                            CommonDealReturnModel.Fail(model, "-9", ex.Message);
                        }
                    }
                    if (RESTServiceHelper.IsHadFirstLoad)
                    {
                        // The UI callback reports success only when RestIsRuning is "1" and the
                        // model reports success. The message carries the start text or the
                        // exception message.
                        UIMainRestStartEndCallBack?.Invoke(_sysLogChannel, custSetCom.RestIP, custSetCom.RestPort, custSetCom.RestIsRuning == "1" && model.Success, model.Message);
                    }
                    return model;
                }
            }
            SysLogHelper.Error(null, "请先配置服务器设置", null);
            CommonDealReturnModel.Fail(model, "-9", "请先配置服务器设置");
            return model;
        }

        /// <summary>
        /// 退出Rest服务
        /// </summary>
        private void StopRestServiceForCurr()
        {
            // Only this channel is disabled in the in-memory configuration; the web hosts stay up
            // until StopRestServiceForAll runs.
            Tuple<CustConfigModel, CustConfigBrsModel> custConfig = CustConfigHelper.GetCustConfig(_sysLogChannel);
            if (custConfig?.Item1 != null && custConfig.Item2 != null)
            {
                custConfig.Item2.CustSet.IsEnable = "0";
            }
        }

        /// <summary>
        /// 退出Rest服务
        /// </summary>
        private void StopRestServiceForAll()
        {
            try
            {
                // All three stops share one try, so an exception from one skips the rest and is
                // logged.
                RESTServiceHelper.StopWebHost(RESTServiceHelper.HostPDA);
                RESTServiceHelper.StopWebHost(RESTServiceHelper.HostCyravan1);
                RESTServiceHelper.StopWebHost(RESTServiceHelper.HostCyravan2);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
            }
        }
        #endregion

        #region -- 挂载Quartz任务调度  --
        /// <summary>
        /// 加载并启动quartz调度程序
        /// </summary>
        private void RunQuartz()
        {
            // Walks the configured job list and decides, per job name, whether to schedule that
            // job for this channel, sometimes replacing its interval from local settings or the
            // remote job time list. Job keys are the job name plus the channel value, so a job can
            // exist once per channel, and StopQuartzForCurr removes jobs by the same key. A name
            // with no branch below is never added.
            try
            {
                Dictionary<string, object> paraDic = new Dictionary<string, object>();
                // The same dictionary, holding the channel under "sysLogChannel", is passed to
                // every job added in this call.
                paraDic.Add("sysLogChannel", _sysLogChannel);// 传入任务执行的参数
                //根据任务时间远端更新任务时间
                List<JobTimeModel> jobArray = SysBI.GetJobTimeInfo(_sysLogChannel);
                List<QuartzJobSetModel> quartzJobSet = AppConfigHelper.GetQuartzJobSetInstrance();
                foreach (QuartzJobSetModel item in quartzJobSet)
                {
                    bool addJob = false;

                    if (item.name == "RepairPDAOrderJob")
                    {
                        if (!string.IsNullOrWhiteSpace(AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode)?.InitDBScriptUrl))
                        {
                            addJob = true;
                        }
                    }
                    else if (item.name == "RepairCYRAVANOrderJob")
                    {
                        if (!string.IsNullOrWhiteSpace(AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode)?.MerchantAssistantSqlUrl))
                        {
                            addJob = true;
                        }
                    }
                    else if (item.name == "CateringHistorySyncJob" || item.name == "CateringRealSyncJob")
                    {

                        // Catering jobs need the boss app flag and one of the listed product
                        // codes. Their interval may still be overwritten below even when the job
                        // is not added.
                        if (CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSet.BoosApp == "1")
                        {
                            if (_sysLogChannel.productCode == "0" || _sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "25" || _sysLogChannel.productCode == "26" || _sysLogChannel.productCode == "1" || _sysLogChannel.productCode == "28" || _sysLogChannel.productCode == "17")
                            {
                                addJob = true;
                            }
                        }

                        #region -- 同步间隔后期远程控制  --
                        // CateringHistorySyncJob reads the remote entry "bill" and the other job
                        // reads "bill0". The remote value is divided by 1000 with integer
                        // division, so "30000" gives 30 and "9500" gives 9, which the 10-second
                        // minimum then rejects. A non-numeric value keeps the configured interval.
                        string jobType = item.name == "CateringHistorySyncJob" ? "bill" : "bill0";
                        var pd = jobArray?.Where(x => x.JobType == jobType).FirstOrDefault()?.Interval;
                        int standerInteval = 10;
                        if (!string.IsNullOrEmpty(pd))
                        {
                            if (int.TryParse(pd, out standerInteval))
                            {
                                item.interval = standerInteval / 1000;
                            }

                        }
                        #endregion
                    }
                    else if (item.name == "BranchSyncJob")
                    {
                        // Branch sync needs the boss or Cyravan app, plus an HQ or single branch
                        // type, one of the listed product codes, or a code accepted by
                        // ProductCodeType.IsWXAllSerie. The configuration is fetched again for
                        // each test.
                        if ((CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSet.BoosApp == "1" || CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSet.CYRAVANApp == "1") && (BranchType.IsBranchTypeHQOrSingle(CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.BranchType) || _sysLogChannel.productCode == "20" || _sysLogChannel.productCode == "25" || _sysLogChannel.productCode == "28" || ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "24" || _sysLogChannel.productCode == "27" || _sysLogChannel.productCode == "2"))
                        {
                            addJob = true;
                        }
                    }
                    else if (item.name == "SendOrderMessageJob")
                    {

                        // Order messages need the Cyravan app plus a WX-series code or product
                        // code "24", "27" or "2".
                        if (CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSet.CYRAVANApp == "1" && (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "24" || _sysLogChannel.productCode == "27" || _sysLogChannel.productCode == "2"))
                        {
                            addJob = true;
                        }
                    }
                    else if (item.name == "BossSummaryJob")
                    {
                        // Boss summary is added only for HQ or single stores that have the boss
                        // app and one of the listed product series or codes. The interval logic
                        // below runs either way.
                        CustConfigBrsModel customConfig = CustConfigHelper.GetCustConfig(_sysLogChannel).Item2;
                        if (customConfig.CustSet.BoosApp == "1")
                        {

                            if ((BranchType.IsBranchTypeHQOrSingle(customConfig.BranchType)))
                            {
                                if (ProductCodeType.IsWXAllSerie(_sysLogChannel.productCode) || ProductCodeType.IsYS_ZYAllSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "13" || _sysLogChannel.productCode == "3" || _sysLogChannel.productCode == "6" || _sysLogChannel.productCode == "7" || _sysLogChannel.productCode == "12" || _sysLogChannel.productCode == "11" || _sysLogChannel.productCode == "8" || _sysLogChannel.productCode == "14" || _sysLogChannel.productCode == "16")
                                {
                                    addJob = true;
                                }
                            }
                        }
                        //汇总间隔后期远程控制
                        int sumjobInterval = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode).SummaryJobInterval;
                        // Interval sources apply in order, each later one winning:
                        // SummaryJobInterval when above 10, then 1200 for product code "4" with
                        // ProductCodeExt "1", then the remote "YS_SummaryJob" value divided by
                        // 1000. Example: SummaryJobInterval 60 with a remote "120000" gives 120.
                        if (sumjobInterval > 10)
                        {
                            item.interval = sumjobInterval;
                        }
                        if (_sysLogChannel.productCode == "4")
                        {
                            if (CustConfigHelper.GetCustConfig(_sysLogChannel).Item1?.ProductCodeExt == "1")
                            {
                                item.interval = 1200;
                            }

                        }
                        #region -- 汇总转换频率  --
                        var pd = jobArray?.Where(x => x.JobType == "YS_SummaryJob").FirstOrDefault()?.Interval;
                        int standerInteval = 10;
                        if (!string.IsNullOrEmpty(pd))
                        {
                            if (int.TryParse(pd,out standerInteval))
                            {
                                item.interval = standerInteval / 1000;
                            }
                            
                        }
                        #endregion

                    }
                    else if (item.name == "RetailHistorySyncJob")
                    {
                        if (CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSet.BoosApp == "1")
                        {
                            if (ProductCodeType.IsYS_ZYSerie(_sysLogChannel.productCode) || _sysLogChannel.productCode == "6" || _sysLogChannel.productCode == "15")
                            {
                                #region -- 如果后台没有配置上传LIST.SQL则不同步 --

                                // Retail history sync also asks the retail flow service whether
                                // sync is on for this customer. The job is added only when the
                                // call succeeds, the code is "0000" and the data is true.
                                var url = AppConfigHelper._retailFlowUrl + "/api/RetailFlow/CustSync/GetSyncStatus";
                                var req = new
                                {
                                    CustId = _sysLogChannel.custId
                                };
                                var rspReqList = HttpHelper.PostHttp<DalvevioResult<bool>>(_sysLogChannel, url, req);
                                if (rspReqList.Item1 && rspReqList.Item2.code == "0000" && rspReqList.Item2.data)
                                {
                                    addJob = true;
                                }
                                #endregion
                            }
                        }

                        #region -- 同步间隔后期远程控制  --
                        // The interval comes from the remote "itemstock" entry, converted the same
                        // way as for the catering jobs.
                        var pd1 = jobArray?.Where(x => x.JobType == "itemstock").FirstOrDefault()?.Interval;
                        int standerInteval1 = 10;
                        if (!string.IsNullOrEmpty(pd1))
                        {
                            if (int.TryParse(pd1, out standerInteval1))
                            {
                                item.interval = standerInteval1 / 1000;
                            }

                        }
                        #endregion

                    }
                    else if (item.name == "SupplyOrderSyncJob")
                    {
                        // Supply order sync needs the supply app and a configured cloud supply
                        // script path, the same conditions under which GetSqlPath adds that
                        // script.
                        if (CustConfigHelper.GetCustConfig(_sysLogChannel).Item2.CustSet.SupplyApp == "1")
                        {
                            if (!string.IsNullOrWhiteSpace(AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode)?.CloudSupplyScriptUrl))
                            {
                                addJob = true;
                            }
                        }
                    }
                    else if (item.name == "SendMessageJob")
                    {
                        var cfg = AppConfigHelper.GetErpItemSet(_sysLogChannel.productCode);
                        if (!string.IsNullOrWhiteSpace(cfg?.ERPScripUrl))
                        {
                            // SendMessageJob needs a configured ERP script path and IsMessage set
                            // in the ERP settings.
                            if (cfg.IsMessage)
                                addJob = true;
                        }
                    }
                    else if (item.name == "MiddlewareDailyTaskJob")
                    {
                        // The static IsHadFirstLoad lets only the first channel started in the
                        // process add this job. StopQuartzForCurr skips it, so stopping one
                        // channel leaves it running.
                        if (!MiddlewareDailyTaskModel.IsHadFirstLoad)
                        {
                            addJob = true;
                            MiddlewareDailyTaskModel.IsHadFirstLoad = true;
                        }

                    }
                    else if (item.name == "ErpDBTableBakJob")
                    {
                        #region -- 配置限定到了，由后端控制，客户端默认不需要备份erp数据到我们平台，只有当没有远程控制时才能有配置  --
                        // Backup is scheduled only when the remote list has a non-blank
                        // "ErpDBTableBakAndRestoreJob" interval and a local backup setting lists
                        // this product code. Codes are matched comma-delimited, so a setting of
                        // ",4,18," matches code "4" but not "1".
                        var pd = jobArray?.Where(x => x.JobType == "ErpDBTableBakAndRestoreJob").FirstOrDefault()?.Interval;
                        if (!string.IsNullOrWhiteSpace(pd))
                        {
                            if (AppConfigHelper.GetErpDBTableBakSetInstrance()?.Exists(x => x.ProductCode.Contains("," + _sysLogChannel.productCode + ",")) == true)
                            {
                                addJob = true;
                            }
                        }
                        #endregion

                    }
                    else if (item.name == "OperGrantSyncJob")
                    {
                        // Matching is comma-delimited: code "4" matches ",4,", while code "2" does
                        // not, even though "24" contains that digit.
                        if ((",24,27,18,32,4,").Contains("," + _sysLogChannel.productCode + ","))
                        {
                            addJob = true;
                        }
                    }

                    // Jobs with an interval under 10 are logged as errors whether or not they were
                    // selected. Only selected jobs with an interval of at least 10 are added.
                    if (item.interval < 10)
                    {
                        SysLogHelper.Error(_sysLogChannel, item.name + _sysLogChannel.Channel, "job加入失败，频率小于10s:" + item.interval.ToString());
                    }
                    else if (addJob)
                    {
                        SysLogHelper.Debug(_sysLogChannel, item.name + _sysLogChannel.Channel, "job加入开始" + item.interval.ToString());
                        var rtnModel = QuartzHelper.AddJob(_sysLogChannel, item.group, item.name + _sysLogChannel.Channel, item.cls, item.interval, true, false, paraDic);//向任务调度池中添加执行工作
                        // "0000" is the success code here. A failed add is logged at debug level
                        // and the loop moves on, while a successful add is followed by a 200 ms
                        // pause before the next job.
                        if (rtnModel.code != "0000")
                        {
                            SysLogHelper.Debug(_sysLogChannel, item.name + _sysLogChannel.Channel, "job加入失败" + rtnModel.msg);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        
        /// <summary>
        /// 退出当前通道的Quartz
        /// </summary>
        private void StopQuartzForCurr()
        {
            // Tries to remove every configured job name suffixed with this channel, except
            // MiddlewareDailyTaskJob. A name never added for this channel only yields a debug
            // entry if RemoveJob returns a code other than "0000".
            List<QuartzJobSetModel> quartzJobSet = AppConfigHelper.GetQuartzJobSetInstrance();
            foreach (QuartzJobSetModel item in quartzJobSet)
            {
                if (item.name != "MiddlewareDailyTaskJob")
                {
                    SysLogHelper.Debug(_sysLogChannel, item.name + _sysLogChannel.Channel, "job移除开始" + item.interval.ToString());
                    var rtnModel = QuartzHelper.RemoveJob(_sysLogChannel, item.group, item.name + _sysLogChannel.Channel);//删除任务
                    if (rtnModel.code != "0000")
                    {
                        SysLogHelper.Debug(_sysLogChannel, item.name + _sysLogChannel.Channel, "job移除失败" + rtnModel.msg);
                    }
                }
            }
        }

        /// <summary>
        /// 退出当前进程管理的Quartz
        /// </summary>
        private void StopQuartzForAll()
        {
            QuartzHelper.ShutdownJobs(null);
        }
        #endregion

        #region -- 挂载数据上传主界面  （处理在线授信数据上传）  --
        /// <summary>
        /// 在线授信数据上传
        /// </summary>
        private ReturnModel<string> RunDataUpload()
        {
            try
            {
                #region -- 在线授信数据上传  --
                // Runs the three loan uploaders in sequence for this channel. They share one try,
                // so an exception in one skips the later ones; the method returns null in every
                // path.
                QmmBusinessLoan qmmBusinessLoan = ObjectFactoryHelper<QmmBusinessLoan>.GetInstrance(_sysLogChannel);
                qmmBusinessLoan.UploadLoanData();

                XdlBusinessLoan xdlLoan = ObjectFactoryHelper<XdlBusinessLoan>.GetInstrance(_sysLogChannel);
                xdlLoan.UploadLoanData();

                FinancePlusBusinessLoan financePlusLoan = ObjectFactoryHelper<FinancePlusBusinessLoan>.GetInstrance(_sysLogChannel);
                financePlusLoan.UploadLoanData();
                #endregion
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            return null;
        }
        #endregion
    }
}
