using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Newtonsoft.Json;
using Selrolio.BI.Other;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 云端回调本地的服务：指令（WCFCmommandEnum）交给OtherBI中同名的方法处理
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ToOfflineService : IToOfflineService
    {
        private readonly SysLogChannel _sysLogChannel;

        public ToOfflineService(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;
        }

        public string Execute(string commandName, string parameter, int custid, string branchno)
        {
            WCFCmommandEnum command;
            if (!Enum.TryParse(commandName, out command) || !Enum.IsDefined(typeof(WCFCmommandEnum), command))
            {
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.UnknowCommand, commandName));
            }
            if (command == WCFCmommandEnum.SayHello)
            {
                return JsonHelper.ToJsonStr(new WCFResult<string>().Success(parameter));
            }
            var method = typeof(OtherBI).GetMethod(command.ToString());
            if (method == null)
            {
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.NotExistsCommand, commandName));
            }
            try
            {
                var args = method.GetParameters().Select(p => p.Position == 0 ? JsonConvert.DeserializeObject(parameter ?? "", p.ParameterType) : p.DefaultValue).ToArray();
                return (string)method.Invoke(ObjectFactoryHelper<OtherBI>.GetInstrance(_sysLogChannel), args);
            }
            catch (Exception ex)
            {
                ex = (ex as TargetInvocationException)?.InnerException ?? ex;
                SysLogHelper.Error(_sysLogChannel, ex);
                return JsonHelper.ToJsonStr(new WCFResult<string>().Error(KmWCFError.ClientExcetion, ex.Message));
            }
        }

        public bool TestConnect(string testMessage)
        {
            return true;
        }
    }
}
