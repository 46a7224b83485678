using System;
using System.IO;
using Selrolio.Lib.Helper;

// The tests share the program's per-channel singletons and Mono's WCF configuration, which is not safe to load from
// several threads at once: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Selrolio.Tests
{
    /// <summary>
    /// Writes the branch configuration the tests run with (customer 1001 with two branches; customer 1002, whose
    /// branch 001 the tests of the program's start against the cloud use) beside the test assembly.
    /// </summary>
    public static class TestConfig
    {
        public const int CustId = 1001;
        public const string BranchNo = "001";
        public const string ProductCode = "2";
        public static string SqlConStr
        {
            get { return SqlServerStandIn.ConStr; }
        }

        private static readonly object _lock = new object();
        private static bool _written;

        public static void Write()
        {
            lock (_lock)
            {
                if (_written)
                {
                    return;
                }
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustConfig");
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "CustConfig.json"),
                    "[{\"CustConfigBrs\":[{\"BranchNo\":\"001\",\"BranchType\":\"3\",\"SqlConStr\":\"" + SqlConStr + "\"}],\"CustId\":1002,\"ProductCode\":\"2\"},"
                    + "{\"CustConfigBrs\":[{\"BranchNo\":\"001\",\"BranchType\":\"3\",\"SqlConStr\":\"" + SqlConStr + "\"},"
                    + "{\"BranchNo\":\"002\",\"BranchType\":\"2\",\"SqlConStr\":\"Data Source=127.0.0.1;Initial Catalog=branch2\"}],"
                    + "\"CustId\":1001,\"CustName\":\"Test customer\",\"ProductCode\":\"2\"}]");
                File.WriteAllText(Path.Combine(dir, "CustSet.json"),
                    "[{\"CustId\":1001,\"BranchNo\":\"001\",\"IsEnable\":\"1\",\"BoosApp\":\"1\",\"CYRAVANApp\":\"1\"},"
                    + "{\"CustId\":1001,\"BranchNo\":\"002\",\"IsEnable\":\"0\"},{\"CustId\":1002,\"BranchNo\":\"001\",\"IsEnable\":\"1\"}]");
                File.WriteAllText(Path.Combine(dir, "CustSys.json"), "[{\"CustId\":1001,\"BranchNo\":\"001\",\"CloudApiQueryCount\":\"5000\",\"MiddlewareApiQueryCount\":\"2\"}]");
                CustConfigHelper.ResetInstrance(CustConfigHelper.GetInstranceByFile());
                _written = true;
            }
        }

        public static SysLogChannel Channel
        {
            get
            {
                Write();
                return SysLogChannel.GetInstrance(CustId, BranchNo, ProductCode);
            }
        }
    }
}
