using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Web;
using Selrolio.Lib.Helper;
using Xunit;

namespace Selrolio.Tests.Lib
{
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        [WebGet(UriTemplate = "echo/{text}", ResponseFormat = WebMessageFormat.Json)]
        string Echo(string text);
    }

    public class EchoService : IEchoService
    {
        public string Echo(string text)
        {
            return "echo:" + text;
        }
    }

    public class RESTServiceHelperTests
    {
        [Fact]
        public void HostsAContractOnLoopbackAndStops()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/echoservice";
            var host = RESTServiceHelper.CreateOrStartWebHost(typeof(IEchoService), typeof(EchoService), url);
            try
            {
                Assert.True(RESTServiceHelper.IsServiceRunning(host));
                using (var response = WebRequest.Create(url + "/echo/abc").GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    Assert.Equal("\"echo:abc\"", reader.ReadToEnd());
                }
            }
            finally
            {
                RESTServiceHelper.StopWebHost(host);
            }
            Assert.False(RESTServiceHelper.IsServiceRunning(host));
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
