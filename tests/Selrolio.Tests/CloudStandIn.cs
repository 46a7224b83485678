using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selrolio.Lib.Helper;

namespace Selrolio.Tests
{
    /// <summary>
    /// Starts stubs/cloud (the stand-in for the vendor's cloud) once for the test run, on the ports of the test
    /// assembly's app config, with a data folder of its own; feeds it and reads what it received.
    /// </summary>
    public static class CloudStandIn
    {
        private static readonly Lazy<string> _data = new Lazy<string>(Start);

        public static string Data
        {
            get { return _data.Value; }
        }

        private static string Start()
        {
            string data = Path.Combine(Path.GetTempPath(), "selrolio-cloud-" + Guid.NewGuid().ToString("N"));
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            string args = string.Format("\"{0}\" --data \"{1}\" --http {2} --tcp {3} --wcf {4}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cloud.exe"), data,
                new Uri(AppConfigHelper._baseUrl).Port, AppConfigHelper._tcpServerPort, client.Endpoints[0].Address.Port);
            var process = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true });
            EventHandler stop = (s, e) =>
            {
                try { process.Kill(); process.WaitForExit(); Directory.Delete(data, true); } catch (Exception) { }
            };
            // the test host under Mono unloads the tests' domain without raising ProcessExit in it
            AppDomain.CurrentDomain.ProcessExit += stop;
            AppDomain.CurrentDomain.DomainUnload += stop;
            string line = process.StandardOutput.ReadLine() ?? "";
            if (!line.StartsWith("listening"))
            {
                throw new InvalidOperationException("cloud stand-in did not start: " + line);
            }
            return data;
        }

        /// <summary>
        /// The data the cloud answers for a path, as JSON.
        /// </summary>
        public static void Serve(string path, string json)
        {
            string file = Path.Combine(Data, path.TrimStart('/') + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }

        /// <summary>
        /// What the cloud received so far (HTTP requests, TCP lines, WCF calls), oldest first.
        /// </summary>
        public static List<JObject> Requests()
        {
            string log = Path.Combine(Data, "requests.log");
            return File.Exists(log) ? File.ReadAllLines(log).Where(x => x.EndsWith("}")).Select(JObject.Parse).ToList() : new List<JObject>();
        }

        /// <summary>
        /// Waits up to 20 s for a request after the first <paramref name="skip"/> that has the path and whose body holds the text.
        /// </summary>
        public static JObject WaitFor(int skip, string path, string text)
        {
            for (int i = 0; i < 200; i++)
            {
                var found = Requests().Skip(skip).FirstOrDefault(x => (string)x["path"] == path && ((string)x["body"]).Contains(text));
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>
        /// Has the cloud send a command line over TCP to the logged-on branch.
        /// </summary>
        public static void SendTcp(int custId, string branchNo, string line)
        {
            Drop("tcp", JsonConvert.SerializeObject(new { custid = custId, branchno = branchNo, line }));
        }

        /// <summary>
        /// Has the cloud call Execute back on the branch logged on over WCF; returns what the branch answered.
        /// </summary>
        public static string ExecuteWcf(int custId, string branchNo, string commandName, string parameter)
        {
            string name = Drop("wcf", JsonConvert.SerializeObject(new { commandName, parameter, custid = custId, branchno = branchNo }));
            string result = Path.Combine(Data, "wcf", "results", name);
            for (int i = 0; i < 300 && !File.Exists(result + ".json") && !File.Exists(result + ".error"); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists(result + ".json") ? File.ReadAllText(result + ".json")
                : File.Exists(result + ".error") ? "error: " + File.ReadAllText(result + ".error") : "no answer";
        }

        private static string Drop(string kind, string json)
        {
            string name = Guid.NewGuid().ToString("N");
            string file = Path.Combine(Data, kind, "outbox", name);
            File.WriteAllText(file + ".tmp", json);
            File.Move(file + ".tmp", file + ".json");
            return name;
        }
    }
}
