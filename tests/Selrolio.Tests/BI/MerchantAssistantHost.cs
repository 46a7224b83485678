using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Selrolio.BI.ServerCore;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Selrolio.Tests.Lib;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// The two merchant-assistant services hosted as ServerCoreBI.RunRestService hosts them, once for the run, on free ports
    /// of 127.0.0.1; called as the merchant app calls them (POST of JSON, header "token" = "custId#branchNo").
    /// </summary>
    public static class MerchantAssistantHost
    {
        public const string Token = "1001#001";
        /// <summary>An access token the cloud has validated ("-100"): MerchantAssistantBase keeps that answer two hours.</summary>
        public const string AccessToken = "ma-tests-access-token";

        private static readonly Lazy<Tuple<string, string>> _urls = new Lazy<Tuple<string, string>>(() =>
        {
            CacheHelper.Set(TestConfig.Channel, AccessToken, new ReturnModel<object> { Success = true, StatusNo = "-100" }, DateTime.Now.AddHours(2));
            string url1 = "http://127.0.0.1:" + RESTServiceHelperTests.FreePort() + "/merchantassistant";
            string url2 = "http://127.0.0.1:" + RESTServiceHelperTests.FreePort() + "/merchantassistant2";
            var host1 = RESTServiceHelper.CreateOrStartWebHost(typeof(IMerchantAssistantService), typeof(MerchantAssistantServceImpl), url1);
            var host2 = RESTServiceHelper.CreateOrStartWebHost(typeof(IMerchantAssistantService2), typeof(MerchantAssistantServiceImp2), url2);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { RESTServiceHelper.StopWebHost(host1); RESTServiceHelper.StopWebHost(host2); };
            return Tuple.Create(url1, url2);
        });

        /// <summary>Calls an operation of /merchantassistant (service 1) or /merchantassistant2 (service 2).</summary>
        public static JObject Call(int service, string operation, object body, string token = Token)
        {
            string url = (service == 1 ? _urls.Value.Item1 : _urls.Value.Item2) + "/" + operation;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            if (token != null)
            {
                request.Headers.Add("token", token);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JObject.FromObject(body).ToString());
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        public static void Exec(string sql)
        {
            DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteNonQuery(TestConfig.SqlConStr, sql);
        }

        public static T Scalar<T>(string sql)
        {
            return DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteScalar<T>(TestConfig.SqlConStr, sql);
        }

        /// <summary>Parameters of the calls of a procedure recorded by the SQL Server stand-in, oldest first.</summary>
        public static JArray Calls(string procedure, string like = "%")
        {
            var table = DBDataSourceHelper.GetInstrance(TestConfig.Channel).QueryData(TestConfig.SqlConStr,
                "select params from stub_calls where name = '" + procedure + "' and params like '" + like + "' order by id");
            var calls = new JArray();
            foreach (System.Data.DataRow row in table.Tables[0].Rows)
            {
                calls.Add(JObject.Parse((string)row[0]));
            }
            return calls;
        }
    }
}
