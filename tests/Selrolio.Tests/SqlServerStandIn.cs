using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Selrolio.Tests
{
    /// <summary>
    /// Starts stubs/sqlserver (the stand-in for the ERP's SQL Server) once for the test run, on a free port of 127.0.0.1.
    /// </summary>
    public static class SqlServerStandIn
    {
        private static readonly Lazy<string> _conStr = new Lazy<string>(Start);

        public static string ConStr
        {
            get { return _conStr.Value; }
        }

        private static string Start()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "sqlserver", "sqlserver.py")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string db = Path.Combine(Path.GetTempPath(), "selrolio-tests-" + Guid.NewGuid().ToString("N") + ".sqlite");
            var process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "sqlserver", "sqlserver.py") + "\" --port 0 --db \"" + db + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            EventHandler stop = (s, e) =>
            {
                try { process.Kill(); } catch (InvalidOperationException) { }
                File.Delete(db);
            };
            // the test host under Mono unloads the tests' domain without raising ProcessExit in it
            AppDomain.CurrentDomain.ProcessExit += stop;
            AppDomain.CurrentDomain.DomainUnload += stop;
            string line = process.StandardOutput.ReadLine() ?? "";
            var match = Regex.Match(line, @"listening on (\d+)");
            if (!match.Success)
            {
                throw new InvalidOperationException("SQL Server stand-in did not start: " + line);
            }
            // Enlist=false: no connection of the tests joins an ambient System.Transactions transaction
            return "Data Source=127.0.0.1," + match.Groups[1].Value + ";Initial Catalog=erp;User ID=sa;Password=test;Enlist=false";
        }
    }
}
