/*
 * Handles commands that share one signature: a string parameter, a command id, a customer id and a
 * branch number. Several handlers post {"Id":"<cmdId>","Status":2} to
 * /api/base/TcpCommand/UpdateStatus on the configured base URL to mark the command; the loan and
 * SQL handlers do so only after their work succeeds. Each of the three loan handlers uses a
 * running flag on its loan object to reject overlapping pulls and clears it in finally.
 * MiddlewareUpgrade reports first, then under a named lock starts at most one background upgrade
 * attempt per five minutes, keeping its timestamp and download URL in static fields of
 * MiddlewareDailyTaskModel.
 */
using Selrolio.DI;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Selrolio.BI.ServerCore
{
   public class TcpBI : BaseBI
    {
        
        public TcpBI(SysLogChannel sysLogChannel) : base(sysLogChannel)
        {

        }

        /// <summary>
        /// Closes the connection only when parameter is exactly "error"; "ok" and any other value
        /// leave it open. A null parameter throws, and this method has no catch.
        /// </summary>
        public void Login(string parameter,int cmdId,int custid,string branchNo) {

            if (!parameter.Equals("ok")&& parameter.Equals("error"))
            {
                ObjectFactoryHelper<TcpClientHelper>.GetInstrance(_sysLogChannel).CloseConnect();

            }
           
        }

        /// <summary>
        /// parameter is JSON whose parm member's ToString text is parsed again as a
        /// MiniProgramRequest. cmdId is copied onto it before PDABI.GetOrderInfoAndPayInfo runs
        /// with false, and with no catch here, parse errors reach the caller.
        /// </summary>
        public void CreateOrderForZzg(string parameter, int cmdId, int custid, string branchNo) {

            var jsonStr= JsonHelper.ToJsonT<RequestModel<object>>(parameter).parm.ToString();

            MiniProgramRequest requestModel =JsonHelper.ToJsonT<MiniProgramRequest>(jsonStr);

            requestModel.CmdId = cmdId;

            ObjectFactoryHelper<PDA.PDABI>.GetInstrance(_sysLogChannel).GetOrderInfoAndPayInfo(requestModel, false);

        }

        public void PullLoanData(string parameter, int cmdId, int custid, string branchNo)
        {

            // An empty or whitespace parameter returns at once, and no status is posted.
            if (string.IsNullOrWhiteSpace(parameter))
                return;
            try
            {
                Loan.QmmBusinessLoan loanBI = ObjectFactoryHelper<Loan.QmmBusinessLoan>.GetInstrance(_sysLogChannel);

                // If a pull is already running on this loan object, the call returns without
                // posting status.
                if (loanBI.IsRuningPullData)
                    return;
                
                loanBI.IsRuningPullData = true;
                // The inner finally clears the flag even when PullLoanData or the post throws, so
                // one failure doesn't block every later pull; the outer catch then logs it.
                try
                {
                    bool changeSaleMemberSuccess = loanBI.PullLoanData(parameter);

                    // Status 2 is posted only when PullLoanData returns true. For example, cmdId
                    // 42 gives the body {"Id":"42","Status":2}, with the id sent as a string.
                    if (changeSaleMemberSuccess)
                    {
                        var requestUrl = AppConfigHelper._baseUrl + "/api/base/TcpCommand/UpdateStatus";
                        var parm = "{\"Id\":\"" + cmdId.ToString() + "\",\"Status\":2}";
                        HttpHelper.PostHttpWithToken(_sysLogChannel, requestUrl, parm);

                    }
                }
                finally
                {
                    loanBI.IsRuningPullData = false;
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// Same flow as PullLoanData, but with XdlBusinessLoan and its own IsRuningPullData flag,
        /// so this check ignores a running Qmm pull.
        /// </summary>
        public void XdlPullLoanData(string parameter, int cmdId, int custid, string branchNo)
        {

            if (string.IsNullOrWhiteSpace(parameter))
                return;
            try
            {
                Loan.XdlBusinessLoan loanBI = ObjectFactoryHelper<Loan.XdlBusinessLoan>.GetInstrance(_sysLogChannel);

                if (loanBI.IsRuningPullData)
                    return;

                loanBI.IsRuningPullData = true;
                try
                {
                    bool changeSaleMemberSuccess = loanBI.PullLoanData(parameter);

                    if (changeSaleMemberSuccess)
                    {
                        var requestUrl = AppConfigHelper._baseUrl + "/api/base/TcpCommand/UpdateStatus";
                        var parm = "{\"Id\":\"" + cmdId.ToString() + "\",\"Status\":2}";
                        HttpHelper.PostHttpWithToken(_sysLogChannel, requestUrl, parm);

                    }
                }
                finally
                {
                    loanBI.IsRuningPullData = false;
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }


        /// <summary>
        /// Same flow again with FinancePlusBusinessLoan; only that object's flag is checked.
        /// </summary>
        public void FinanceLoanData(string parameter, int cmdId, int custid, string branchNo)
        {

            if (string.IsNullOrWhiteSpace(parameter))
                return;
            try
            {
                Loan.FinancePlusBusinessLoan loanBI = ObjectFactoryHelper<Loan.FinancePlusBusinessLoan>.GetInstrance(_sysLogChannel);

                if (loanBI.IsRuningPullData)
                    return;

                loanBI.IsRuningPullData = true;
                try
                {
                    bool changeSaleMemberSuccess = loanBI.PullLoanData(parameter);

                    if (changeSaleMemberSuccess)
                    {
                        var requestUrl = AppConfigHelper._baseUrl + "/api/base/TcpCommand/UpdateStatus";
                        var parm = "{\"Id\":\"" + cmdId.ToString() + "\",\"Status\":2}";
                        HttpHelper.PostHttpWithToken(_sysLogChannel, requestUrl, parm);

                    }
                }
                finally
                {
                    loanBI.IsRuningPullData = false;
                }

            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }

        /// <summary>
        /// Runs parameter as a non-query statement through BaseDI with the arguments null and true.
        /// Status 2 is posted only when that returns without throwing, and any failure, including
        /// from the post, is only logged.
        /// </summary>
        public void UpdateSql(string parameter, int cmdId, int custid, string branchNo)
        {
            if (string.IsNullOrWhiteSpace(parameter))
                return;
            try
            {
                ObjectFactoryHelper<BaseDI>.GetInstrance(_sysLogChannel).ExecuteNonQuery(parameter, null, true);

                var requestUrl = AppConfigHelper._baseUrl + "/api/base/TcpCommand/UpdateStatus";
                var parm = "{\"Id\":\"" + cmdId.ToString() + "\",\"Status\":2}";
                HttpHelper.PostHttpWithToken(_sysLogChannel, requestUrl, parm);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
  
        //升级
        public void MiddlewareUpgrade(string parameter, int cmdId, int custid, string branchNo) {

            if (string.IsNullOrWhiteSpace(parameter))
                return;


            // IsCloseUpgrade equal to "1" ends the command before its status is posted.
            if (CustConfigHelper.GetCustSetComInstrance().IsCloseUpgrade == "1")
            {   return; }

            // Status is posted before the upgrade, and a failure to post is logged without
            // stopping the steps below.
            try
            {
                string requestUrl = AppConfigHelper._baseUrl + "/api/base/TcpCommand/UpdateStatus";
                string parm = "{\"Id\":\"" + cmdId.ToString() + "\",\"Status\":2}";
                HttpHelper.PostHttpWithToken(_sysLogChannel, requestUrl, parm);

              
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }

            // The named lock makes reading and resetting UpgradeMiddlewareTCPFirstDate one step
            // for concurrent commands. If the last start was 4 minutes ago, nothing happens; at 6
            // minutes, the stamp becomes now and one task starts.
            Monitor.Enter(LockHelper.GetLock("TCP_MiddlewareUpgrade"));
            try
            {
                if ((DateTime.Now - Model.Sys.MiddlewareDailyTaskModel.UpgradeMiddlewareTCPFirstDate).TotalMinutes > 5)
                {
                    Model.Sys.MiddlewareDailyTaskModel.UpgradeMiddlewareTCPFirstDate = DateTime.Now;
                    // The task runs in the background: the lock is released without waiting for
                    // it, and exceptions inside it are not caught by the catch below.
                    Task.Factory.StartNew(() =>
                    {

                        if (ApplicationRunType.isServiceRun)
                        {
                            // The download URL is fetched once and kept in a static field; once it
                            // is set, later upgrades skip CheckVersion and reuse it.
                            if (string.IsNullOrWhiteSpace(Model.Sys.MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl))
                            {
                                string versionCode = AppConfigHelper.GetVersionInstrance();

                                string requestUrl = AppConfigHelper._baseUrl + "/api/base/General/CheckVersion";
                                Model.Api.Request.CheckVesionInput checkVesionInput = new Model.Api.Request.CheckVesionInput();
                                checkVesionInput.BrachNo = this._sysLogChannel.branchNo;
                                checkVesionInput.CustId = this._sysLogChannel.custId;
                                checkVesionInput.VersionCode = versionCode;
                                var responseTuple = HttpHelper.PostHttp<Model.Sys.KmmResult<Model.Api.Response.CheckVesionRes>>(null, requestUrl, checkVesionInput);

                                // The URL is stored only when Item1 is true and the result reports
                                // IsOk; a null result counts as not ok.
                                if (responseTuple.Item1)
                                {

                                    if (responseTuple.Item2?.IsOk ?? false)
                                    {
                                        Model.Sys.MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl = responseTuple.Item2.data.DownLoadUrl;
                                    }
                                }
                            }
                            

                            // After a 20000 ms wait on the task's thread, the updater at
                            // Upgrade\Selrolio.AutoUpdate.exe under the middleware path is started
                            // with the URL and 0 as arguments.
                            if (!string.IsNullOrWhiteSpace(Model.Sys.MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl))
                            {
                                Thread.Sleep(20000);
                                string autoUpdateFileName = FileHelper.GetMiddlewareMainPath(@"Upgrade\Selrolio.AutoUpdate.exe");
                                SysLogHelper.Debug(null, "Tcp_MiddlewareUpgrade", "强制升级");
                                Process.Start("\"" + autoUpdateFileName + "\"", Model.Sys.MiddlewareDailyTaskModel.ForceUpgradeDownloadUrl + " 0");
                            }
                        }
                        else
                        {
                            // Outside service mode, the registered UI callback, if any, receives
                            // DailyTimeTask as the trigger; with none registered, the task does
                            // nothing.
                            if (Model.Sys.MiddlewareDailyTaskModel.RunMainFormUIUpgradeCallBack != null)
                                Model.Sys.MiddlewareDailyTaskModel.RunMainFormUIUpgradeCallBack.Invoke(Model.Sys.UpgradeTriggerType.DailyTimeTask);
                        }

                      
                    });// end Task
                }
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
            finally
            {
                Monitor.Exit(LockHelper.GetLock("TCP_MiddlewareUpgrade"));

            }

        }


        public void DataCollectClientConsole(string parameter, int cmdId, int custid, string branchNo) {


        }

 
    }
 

  
}
