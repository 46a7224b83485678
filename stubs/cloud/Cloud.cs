// Stand-in for the vendor's cloud, used to run the program and its tests on machines that cannot reach the
// vendor. It is NOT part of the program and holds none of the cloud's logic: what the program receives comes
// from the data folder that a test or a try fills.
//
//   mono Cloud.exe --data DIR [--http 8800] [--tcp 8801] [--wcf 8802]
//
// - HTTP, http://127.0.0.1:HTTP/: a request for PATH is answered with the file DIR/PATH as it is when there is
//   one, else with the envelope {"code":"0000","msg":"成功","data":DATA}, DATA being the JSON held in
//   DIR/PATH.json (null when there is no such file). Gzip request bodies are unpacked.
// - TCP, 127.0.0.1:TCP: the branch's "Login {json}" and "Ping {json}" lines are answered "Login b2s=" and
//   "Ping b2s=" (b2s= being "ok" in base64). A file DIR/tcp/outbox/NAME.json {"custid":1001,"branchno":"001",
//   "line":"<cmd> <base64 body>[ <id>[ <orderType> <serialNo>]]"} has its line sent to that branch once it is
//   logged on, and is then deleted.
// - WCF duplex, net.tcp://127.0.0.1:WCF/ToOnlineService (NetTcpBinding, security None): IToOnlineService
//   (LogonIn, Heart). A file DIR/wcf/outbox/NAME.json {"commandName":"..","parameter":"..","custid":1001,
//   "branchno":"001"} is executed on the branch logged on as "custid#branchno" through the callback
//   IToOfflineService.Execute, and deleted; the string returned goes to DIR/wcf/results/NAME.json (a failure
//   to DIR/wcf/results/NAME.error).
// Every HTTP request, TCP line and WCF call is appended to DIR/requests.log, one JSON line each:
// {"path":..,"query":..,"body":..[,"headers":{..}]}; path is "tcp" for TCP lines, "wcf/LogonIn" or "wcf/Heart"
// for WCF calls; an HTTP request's line also holds its headers.
// The WCF contracts are declared here, alike on the wire to the program's (names, namespace, actions): Mono's
// WCF hands the reply to a callback made by a service to the waiting call or to the service's own dispatcher,
// whichever reads first, so Execute is sent one-way and its reply is taken by a catch-all operation and matched
// by RelatesTo.
// Prints "listening ..." when ready; SIGTERM or Ctrl+C ends it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selrolio.Stubs.Cloud
{
    [ServiceContract(Name = "IToOfflineService", Namespace = "http://tempuri.org/")]
    public interface IBranchCallback
    {
        [OperationContract(IsOneWay = true)]
        void Execute(string commandName, string parameter, int custid, string branchno);
    }

    [ServiceContract(Name = "IToOnlineService", Namespace = "http://tempuri.org/", CallbackContract = typeof(IBranchCallback))]
    public interface ICloudService
    {
        [OperationContract]
        bool LogonIn(string branchKey);

        [OperationContract(IsOneWay = true)]
        void Heart(string branchKey);

        [OperationContract(IsOneWay = true, Action = "*")]
        void Reply(Message message);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CloudService : ICloudService
    {
        public bool LogonIn(string branchKey)
        {
            Program.WcfBranches[branchKey] = OperationContext.Current.GetCallbackChannel<IBranchCallback>();
            Program.Log("wcf/LogonIn", "", branchKey);
            return true;
        }

        public void Heart(string branchKey)
        {
            Program.Log("wcf/Heart", "", branchKey);
        }

        public void Reply(Message message)
        {
            TaskCompletionSource<string> waiting;
            if (message.Headers.RelatesTo == null || !Program.WcfWaiting.TryRemove(message.Headers.RelatesTo.ToString(), out waiting))
            {
                return;
            }
            if (message.IsFault)
            {
                waiting.TrySetException(new Exception(MessageFault.CreateFault(message, int.MaxValue).Reason.ToString()));
                return;
            }
            XmlDictionaryReader reader = message.GetReaderAtBodyContents();
            waiting.TrySetResult(reader.ReadToFollowing("ExecuteResult") ? reader.ReadElementContentAsString() : "");
        }
    }

    public static class Program
    {
        internal static readonly ConcurrentDictionary<string, IBranchCallback> WcfBranches = new ConcurrentDictionary<string, IBranchCallback>();
        internal static readonly ConcurrentDictionary<string, TaskCompletionSource<string>> WcfWaiting = new ConcurrentDictionary<string, TaskCompletionSource<string>>();
        private static readonly ConcurrentDictionary<string, TcpClient> TcpBranches = new ConcurrentDictionary<string, TcpClient>();
        private static readonly object LogLock = new object();
        private static string _data;

        public static void Main(string[] args)
        {
            string http = "8800", tcp = "8801", wcf = "8802";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": _data = Path.GetFullPath(args[i + 1]); break;
                    case "--http": http = args[i + 1]; break;
                    case "--tcp": tcp = args[i + 1]; break;
                    case "--wcf": wcf = args[i + 1]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            if (_data == null)
            {
                throw new ArgumentException("usage: Cloud.exe --data DIR [--http 8800] [--tcp 8801] [--wcf 8802]");
            }
            Directory.CreateDirectory(Path.Combine(_data, "tcp", "outbox"));
            Directory.CreateDirectory(Path.Combine(_data, "wcf", "outbox"));
            Directory.CreateDirectory(Path.Combine(_data, "wcf", "results"));

            var httpListener = new HttpListener();
            httpListener.Prefixes.Add("http://127.0.0.1:" + http + "/");
            httpListener.Start();
            Run(() => { while (true) { var context = httpListener.GetContext(); Task.Run(() => Answer(context)); } });

            var tcpListener = new TcpListener(IPAddress.Loopback, int.Parse(tcp));
            tcpListener.Start();
            Run(() => { while (true) { var client = tcpListener.AcceptTcpClient(); Run(() => Serve(client)); } });

            var host = new ServiceHost(typeof(CloudService));
            host.AddServiceEndpoint(typeof(ICloudService), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + wcf + "/ToOnlineService");
            host.Open();

            Console.WriteLine("listening http {0} tcp {1} wcf {2} data {3}", http, tcp, wcf, _data);
            while (true)
            {
                Thread.Sleep(200);
                SendTcpOutbox();
                SendWcfOutbox();
            }
        }

        internal static void Log(string path, string query, string body, Dictionary<string, string> headers = null)
        {
            string line = JsonConvert.SerializeObject(new { path, query, body, headers }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }) + "\n";
            lock (LogLock)
            {
                File.AppendAllText(Path.Combine(_data, "requests.log"), line);
            }
        }

        private static void Run(Action action)
        {
            new Thread(() => action()) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            try
            {
                Stream input = context.Request.InputStream;
                if (context.Request.Headers["Content-Encoding"] == "gzip")
                {
                    input = new GZipStream(input, CompressionMode.Decompress);
                }
                string body = new StreamReader(input, Encoding.UTF8).ReadToEnd();
                string path = context.Request.Url.AbsolutePath;
                Log(path, context.Request.Url.Query.TrimStart('?'), body, context.Request.Headers.AllKeys.ToDictionary(x => x, x => context.Request.Headers[x]));

                string file = Path.Combine(_data, Uri.UnescapeDataString(path).TrimStart('/'));
                byte[] answer;
                if (File.Exists(file))
                {
                    answer = File.ReadAllBytes(file);
                }
                else
                {
                    string data = File.Exists(file + ".json") ? File.ReadAllText(file + ".json").Trim() : "";
                    answer = Encoding.UTF8.GetBytes("{\"code\":\"0000\",\"msg\":\"成功\",\"data\":" + (data == "" ? "null" : data) + "}");
                }
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("http: " + ex.Message);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static void Serve(TcpClient client)
        {
            string key = null;
            try
            {
                var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int space = line.IndexOf(' ');
                    string cmd = space < 0 ? line : line.Substring(0, space);
                    if (cmd == "Login" || cmd == "Ping")
                    {
                        var login = JObject.Parse(line.Substring(space + 1));
                        key = login["CustId"] + "#" + login["BranchNo"];
                        TcpBranches[key] = client;
                        Write(client, cmd + " " + Convert.ToBase64String(Encoding.UTF8.GetBytes("ok")));
                    }
                    Log("tcp", "", line);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("tcp: " + ex.Message);
            }
            Forget(key, client);
        }

        private static void Forget(string key, TcpClient client)
        {
            if (key != null)
            {
                ((ICollection<KeyValuePair<string, TcpClient>>)TcpBranches).Remove(new KeyValuePair<string, TcpClient>(key, client));
            }
            client.Close();
        }

        private static void Write(TcpClient client, string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
            lock (client)
            {
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
        }

        private static void SendTcpOutbox()
        {
            foreach (string file in Directory.GetFiles(Path.Combine(_data, "tcp", "outbox"), "*.json"))
            {
                JObject command;
                try
                {
                    command = JObject.Parse(File.ReadAllText(file));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("tcp outbox " + Path.GetFileName(file) + " dropped: " + ex.Message);
                    File.Delete(file);
                    continue;
                }
                string key = command["custid"] + "#" + command["branchno"];
                TcpClient client;
                if (TcpBranches.TryGetValue(key, out client))
                {
                    try
                    {
                        Write(client, (string)command["line"]);
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("tcp " + key + ": " + ex.Message);
                        Forget(key, client);
                    }
                }
            }
        }

        private static void SendWcfOutbox()
        {
            foreach (string file in Directory.GetFiles(Path.Combine(_data, "wcf", "outbox"), "*.json"))
            {
                string result = Path.Combine(_data, "wcf", "results", Path.GetFileNameWithoutExtension(file));
                TaskCompletionSource<string> waiting = null;
                try
                {
                    var command = JObject.Parse(File.ReadAllText(file));
                    IBranchCallback branch;
                    if (!WcfBranches.TryGetValue(command["custid"] + "#" + command["branchno"], out branch)
                        || ((ICommunicationObject)branch).State != CommunicationState.Opened)
                    {
                        continue;
                    }
                    File.Delete(file);
                    var id = new UniqueId();
                    waiting = new TaskCompletionSource<string>();
                    WcfWaiting[id.ToString()] = waiting;
                    waiting.Task.ContinueWith(t => WriteResult(result, t.IsFaulted ? null : t.Result, t.IsFaulted ? t.Exception.InnerException.Message : null));
                    Task.Delay(60000).ContinueWith(t => waiting.TrySetException(new TimeoutException("no answer in 60 s")));
                    using (new OperationContextScope((IContextChannel)branch))
                    {
                        OperationContext.Current.OutgoingMessageHeaders.MessageId = id;
                        branch.Execute((string)command["commandName"], (string)command["parameter"], (int)command["custid"], (string)command["branchno"]);
                    }
                }
                catch (Exception ex)
                {
                    File.Delete(file);
                    if (waiting == null)
                    {
                        WriteResult(result, null, ex.Message);
                    }
                    else
                    {
                        waiting.TrySetException(ex);
                    }
                }
            }
        }

        private static void WriteResult(string result, string value, string error)
        {
            string path = result + (value != null ? ".json" : ".error");
            File.WriteAllText(result + ".tmp", value ?? error);
            File.Delete(path);
            File.Move(result + ".tmp", path);
        }
    }
}
