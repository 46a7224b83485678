/*
 * Starts and stops WCF REST hosts built on WebServiceHost. CreateOrStartWebHost creates a host for
 * a service class and adds one endpoint for the given contract at the given address. That endpoint
 * uses a binding from CreateBinding, which has no practical time or size limits, plus a
 * WebHttpBehavior that defaults to JSON; the host is then opened and the result logged through
 * SysLogHelper. IsServiceRunning and StopWebHost both treat a host as live only when it is
 * non-null and in the Opened state.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace Selrolio.Lib.Helper
{
    public class RESTServiceHelper
    {
        /// <summary>
        /// Static slots where callers can hold their hosts; nothing in this class assigns them.
        /// </summary>
        public static WebServiceHost HostPDA;
        public static WebServiceHost HostCyravan1;
        public static WebServiceHost HostCyravan2;

        /// <summary>
        /// 创建绑定
        /// </summary>
        private static WebHttpBinding CreateBinding()
        {
            WebHttpBinding binding = new WebHttpBinding();

            // Every binding timeout is TimeSpan.MaxValue, so opening, closing, sending and
            // receiving are given no practical time limit at the binding level.
            binding.OpenTimeout = TimeSpan.MaxValue;
            binding.CloseTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = TimeSpan.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;

            // Message and buffer limits are raised to Int32.MaxValue (2147483647) so large bodies
            // are not rejected for size.
            binding.MaxBufferPoolSize = 2147483647;
            binding.MaxReceivedMessageSize = 2147483647;
            binding.MaxBufferSize = Int32.MaxValue;
            binding.MaxBufferPoolSize = 2147483647;

            // Streamed transfer lets large bodies pass through without being buffered whole in
            // memory.
            binding.TransferMode = TransferMode.Streamed;
            // Allows JSONP-style cross-domain script calls on GET requests.
            binding.CrossDomainScriptAccessEnabled = true;

            // Reader quotas are lifted as well; otherwise long strings, deep nesting or large
            // arrays would still fail while the message is being read.
            binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
            binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
            return binding;
        }

        public static WebServiceHost CreateOrStartWebHost(Type iServerType, Type serverType, string url)
        {

            var wHost = new WebServiceHost(serverType);
            try
            {
                wHost.CloseTimeout = TimeSpan.MaxValue;
                wHost.OpenTimeout = TimeSpan.MaxValue;

                var webHttpBehavior = new WebHttpBehavior();
                // With automatic format selection the reply format follows the request, falling
                // back to the JSON default set below; fault exceptions are returned to the client
                // and a help page is exposed.
                webHttpBehavior.AutomaticFormatSelectionEnabled = true;
                webHttpBehavior.FaultExceptionEnabled = true;
                webHttpBehavior.HelpEnabled = true;
                webHttpBehavior.DefaultOutgoingResponseFormat = WebMessageFormat.Json;

                var binding = CreateBinding();
                // iServerType is the contract the endpoint exposes, serverType the implementation
                // the host creates, and url the endpoint address.
                var ep = wHost.AddServiceEndpoint(iServerType, binding, url);
                ep.Behaviors.Add(webHttpBehavior);
                wHost.Open();
                SysLogHelper.Debug(null, url, "REST服务启动成功");
                return wHost;
            }
            catch (Exception ex)
            {
                // On any failure the host is aborted and closed so it does not hold the address;
                // the error is logged with the url and rethrown to the caller.
                if (wHost != null)
                {
                    wHost.Abort();
                    wHost.Close();
                    wHost = null;
                }
                SysLogHelper.Error(null, url, "REST服务启动失败：" + ex.Message);
                throw ex;
            }
        }

        public static bool IsHadFirstLoad { get; set; }
        public static bool IsServiceRunning(WebServiceHost host)
        {
            try
            {
                // Only the Opened state counts as running; null, Created, Opening, Faulted and
                // Closed hosts all give false.
                if (host != null && host.State == CommunicationState.Opened)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(null, ex);
                return false;
            }
        }
        public static void StopWebHost(WebServiceHost host)
        {
            try
            {
                // Only an opened host is closed, with up to 10 seconds allowed; a null host or one
                // in any other state is left as it is.
                if (host != null && host.State == CommunicationState.Opened)
                {
                    host.Close(TimeSpan.FromSeconds(10));
                    host = null;
                    SysLogHelper.Debug(null, "", "REST服务停止成功");
                }
                // Assigning null clears only this method's parameter; the caller must drop its own
                // reference.
                host = null;
            }
            catch (Exception ex)
            {
                host.Abort();
                host.Close();
                host = null;
                SysLogHelper.Error(null, ex);
                throw ex;
            }
        }

    }
}
