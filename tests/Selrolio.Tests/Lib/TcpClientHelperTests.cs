using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Xunit;

namespace Selrolio.Tests.Lib
{
    public class TcpClientHelperTests
    {
        [Fact]
        public void Send_ForwardsTheCommandWithItsBase64Body()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var helper = new TcpClientHelper(TestConfig.Channel);
            try
            {
                Assert.False(helper.Send(TcpCmommandEnum.UpdateSql, "1001#001", "x"));

                helper.Init("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 10, 0);
                using (var server = listener.AcceptTcpClient())
                using (var reader = new StreamReader(server.GetStream(), Encoding.UTF8))
                {
                    for (int i = 0; i < 50 && !helper.TcpCliet.IsConnected; i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.True(helper.Send(TcpCmommandEnum.UpdateSql, "1001#001", "{\"门店\":\"001\"}"));
                    string line = reader.ReadLine();
                    Assert.Equal("Forward 1001#001 UpdateSql " + Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"门店\":\"001\"}")), line);
                }
            }
            finally
            {
                helper.CloseConnect();
                listener.Stop();
            }
        }
    }
}
