// Stand-in for Topshelf (the Windows service host library, not served here). It is not part of the program:
// HostFactory.Run runs the configured service as a console host - constructs it, calls its start action,
// waits for Ctrl+C or SIGTERM, then calls its stop action. Only the members the program calls are here.
using System;
using System.Reflection;
using System.Threading;

namespace Topshelf
{
    public static class HostFactory
    {
        public static void Run(Action<HostConfigurator> configure)
        {
            var host = new HostConfigurator();
            configure(host);
            Console.WriteLine(host.ServiceName + " (" + host.Description + ") starting");
            host.Start();
            Console.WriteLine(host.ServiceName + " started; Ctrl+C or SIGTERM stops it");
            WaitForStop();
            Console.WriteLine(host.ServiceName + " stopping");
            host.Stop();
            Console.WriteLine(host.ServiceName + " stopped");
        }

        /// <summary>
        /// Waits for SIGINT or SIGTERM through Mono's Mono.Unix.UnixSignal; elsewhere for Ctrl+C.
        /// </summary>
        private static void WaitForStop()
        {
            Type signalType = Type.GetType("Mono.Unix.UnixSignal, Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            if (signalType != null)
            {
                Type signum = signalType.Assembly.GetType("Mono.Unix.Native.Signum");
                Array signals = Array.CreateInstance(signalType, 2);
                signals.SetValue(Activator.CreateInstance(signalType, Enum.Parse(signum, "SIGINT")), 0);
                signals.SetValue(Activator.CreateInstance(signalType, Enum.Parse(signum, "SIGTERM")), 1);
                signalType.GetMethod("WaitAny", new[] { signals.GetType() }).Invoke(null, new object[] { signals });
                return;
            }
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
        }
    }
}
