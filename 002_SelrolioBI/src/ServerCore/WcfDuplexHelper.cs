using System;
using System.Collections.Generic;
using System.ServiceModel;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 与云端的WCF双工连接：以门店关键字登录云端的IToOnlineService并定时心跳，云端通过IToOfflineService回调本地。
    /// 地址和绑定取程序配置 system.serviceModel/client 中名为 ToOnlineService 的终结点。
    /// </summary>
    public class WcfDuplexHelper
    {
        private const string EndpointName = "ToOnlineService";
        private readonly SysLogChannel _sysLogChannel;
        private readonly Dictionary<string, IToOnlineService> _channels = new Dictionary<string, IToOnlineService>();
        private readonly object _lock = new object();

        public WcfDuplexHelper(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;
        }

        /// <summary>
        /// 门店关键字对应的通道未连接时建立双工通道并登录，已连接时发送心跳
        /// </summary>
        /// <param name="branchKey">门店关键字</param>
        /// <returns>是否连接正常</returns>
        public bool LoginBranchByKeyMul(string branchKey)
        {
            lock (_lock)
            {
                IToOnlineService channel;
                _channels.TryGetValue(branchKey, out channel);
                try
                {
                    if (channel != null && ((ICommunicationObject)channel).State == CommunicationState.Opened)
                    {
                        channel.Heart(branchKey);
                        return true;
                    }
                    Abort(channel);
                    _channels.Remove(branchKey);
                    var factory = new DuplexChannelFactory<IToOnlineService>(new InstanceContext(new ToOfflineService(_sysLogChannel)), EndpointName);
                    channel = factory.CreateChannel();
                    bool result = channel.LogonIn(branchKey);
                    _channels[branchKey] = channel;
                    return result;
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, "WcfDuplexHelper", branchKey + " " + ex.Message);
                    Abort(channel);
                    _channels.Remove(branchKey);
                    return false;
                }
            }
        }

        /// <summary>
        /// 关闭全部双工通道
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                foreach (var channel in _channels.Values)
                {
                    Abort(channel);
                }
                _channels.Clear();
            }
        }

        private static void Abort(IToOnlineService channel)
        {
            if (channel != null)
            {
                ((ICommunicationObject)channel).Abort();
            }
        }
    }
}
