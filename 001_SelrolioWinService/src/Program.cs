/*
 * Hosts the service under Topshelf as LocalSystem, logs any unhandled exception in the app domain,
 * and passes start and stop to ServiceWrapper. The service and display name end with the
 * CustConfigHelper.Rolled value.
 */
using Selrolio.Lib.Helper;
using System;
using Topshelf;
namespace Selrolio.WinService
{
    static class Program
    {
        static void Main()
        {
            //设置当前应用程序处理异常的方式 
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // The flag is set before HostFactory.Run, so it is already in place when the host
            // builds and starts ServiceWrapper.
            ApplicationRunType.isServiceRun = true;
            HostFactory.Run(c =>
            {
                string serviceName = "Selrolio.WinService-" + CustConfigHelper.Rolled;
                c.SetServiceName(serviceName);
                c.SetDisplayName(serviceName);
                c.SetDescription("示例云商通讯助手服务");
                c.RunAsLocalSystem();
                c.Service<ServiceWrapper>(s =>
                {
                    s.ConstructUsing(name => new ServiceWrapper());
                    s.WhenStarted(tc => tc.Start());
                    s.WhenStopped(tc => tc.Stop());
                });
            });
        }
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so its text is wrapped in a new Exception before
            // logging.
            SysLogHelper.Error(null,new Exception(e.ExceptionObject.ToString()));
        }
    }
}
