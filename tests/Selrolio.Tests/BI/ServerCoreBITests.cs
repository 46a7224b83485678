using System;
using System.Linq;
using System.Text;
using System.Threading;
using Selrolio.BI.ServerCore;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Xunit;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// The program's start against the cloud's stand-in (stubs/cloud), on a channel of its own (1002#001).
    /// </summary>
    public class ServerCoreBITests
    {
        private const string FuncList = "/api/base/ClientSync/NewGetApplicationFuncInfo";
        private const string Cyravan = "[{\"FuncType\":\"CYRAVAN\",\"Status\":1}]";
        private const string Login = "Login {\"CustId\":1002,\"BranchNo\":\"001\"";

        private static ServerCoreBI Start(string functions, out int seen)
        {
            TestConfig.Write();
            CloudStandIn.Serve(FuncList, functions);
            seen = CloudStandIn.Requests().Count;
            var core = new ServerCoreBI(SysLogChannel.GetInstrance(1002, "001", "2"));
            core.Start();
            return core;
        }

        [Fact]
        public void TheCloudsFunctionListDecidesThatTheSocketAndTheDuplexConnectionStart()
        {
            int seen;
            var core = Start(Cyravan, out seen);
            try
            {
                Assert.NotNull(CloudStandIn.WaitFor(seen, FuncList, "{\"CustId\":1002}"));
                Assert.NotNull(CloudStandIn.WaitFor(seen, "tcp", Login));
                Assert.NotNull(CloudStandIn.WaitFor(seen, "wcf/LogonIn", "1002#001"));
            }
            finally
            {
                core.Stop();
            }

            core = Start("[]", out seen);
            try
            {
                Assert.NotNull(CloudStandIn.WaitFor(seen, "/api/base/ClientSync/GetJobTimeInfo", "1002"));
                Thread.Sleep(2000);
                Assert.DoesNotContain(CloudStandIn.Requests().Skip(seen), x => ((string)x["body"]).StartsWith(Login) || (string)x["body"] == "1002#001");
            }
            finally
            {
                core.Stop();
            }
        }

        [Fact]
        public void ASocketCommandOfTheCloudReachesItsTcpBIHandler()
        {
            int seen;
            var core = Start(Cyravan, out seen);
            try
            {
                Assert.NotNull(CloudStandIn.WaitFor(seen, "tcp", Login));
                CloudStandIn.SendTcp(1002, "001", "MiddlewareUpgrade " + Convert.ToBase64String(Encoding.UTF8.GetBytes("1.0.1")) + " 42");
                // TcpBI.MiddlewareUpgrade tells the cloud that command 42 is done
                Assert.NotNull(CloudStandIn.WaitFor(seen, "/api/base/TcpCommand/UpdateStatus", "{\"Id\":\"42\",\"Status\":2}"));
            }
            finally
            {
                core.Stop();
            }
        }

        [Fact]
        public void ASocketUpdateSqlRunsItsSqlOnTheErpDatabase_AndReportsTheCommandDone()
        {
            var helper = DBDataSourceHelper.GetInstrance(TestConfig.Channel);
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table if not exists sctest_flag(id int, flag varchar(1)); insert into sctest_flag values(1, '0')");
            int seen;
            var core = Start(Cyravan, out seen);
            try
            {
                Assert.NotNull(CloudStandIn.WaitFor(seen, "tcp", Login));
                CloudStandIn.SendTcp(1002, "001", "UpdateSql " + Convert.ToBase64String(Encoding.UTF8.GetBytes("update sctest_flag set flag = '1' where id = 1")) + " 43");
                Assert.NotNull(CloudStandIn.WaitFor(seen, "/api/base/TcpCommand/UpdateStatus", "{\"Id\":\"43\",\"Status\":2}"));
                Assert.Equal("1", helper.ExecuteScalar<string>(TestConfig.SqlConStr, "select flag from sctest_flag where id = 1"));
            }
            finally
            {
                core.Stop();
            }
        }

        [Fact]
        public void ADuplexExecuteOfTheCloudReachesItsOtherBIMethod()
        {
            TestConfig.Write();
            DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteNonQuery(TestConfig.SqlConStr,
                "insert into stub_procedures(name, query) values('kmmicro_Pr_get_EnquiryRequest', 'select @GetType as order_type, ''CG0001'' as sheet_no')");
            int seen;
            var core = Start(Cyravan, out seen);
            try
            {
                Assert.NotNull(CloudStandIn.WaitFor(seen, "wcf/LogonIn", "1002#001"));
                string answer = CloudStandIn.ExecuteWcf(1002, "001", "Wcf_QueryCloudOrder", "{\"OrderType\":\"cgdd\"}");
                var result = JsonHelper.ToJsonT<WCFResult<string>>(answer);
                Assert.Equal((int)KmWCFError.Success, result.code);
                Assert.Equal("[{\"order_type\":\"cgdd\",\"sheet_no\":\"CG0001\"}]", result.data);
            }
            finally
            {
                core.Stop();
            }
        }
    }
}
