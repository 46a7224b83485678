using System;
using System.Threading.Tasks;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// Socket指令分发：云端推送的指令（TcpCmommandEnum）交给TcpBI中同名的方法处理
    /// </summary>
    public static class SocketResolver
    {
        /// <summary>
        /// 执行指令
        /// </summary>
        /// <param name="cmd">指令名</param>
        /// <param name="body">指令内容（已解码）</param>
        /// <param name="id">指令Id</param>
        /// <param name="orderType">订单类型</param>
        /// <param name="serialNo">序列号</param>
        /// <param name="sysLogChannel">日志通道</param>
        public static void ExecuteCommand(string cmd, string body, int id, int orderType, string serialNo, SysLogChannel sysLogChannel)
        {
            TcpCmommandEnum command;
            if (!Enum.TryParse(cmd, out command))
            {
                SysLogHelper.Error(sysLogChannel, "SocketResolver", "未知指令：" + cmd);
                return;
            }
            var method = typeof(TcpBI).GetMethod(command.ToString());
            var tcpBI = ObjectFactoryHelper<TcpBI>.GetInstrance(sysLogChannel);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    method.Invoke(tcpBI, new object[] { body, id, sysLogChannel.custId, sysLogChannel.branchNo });
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(sysLogChannel, ex.InnerException ?? ex);
                }
            });
        }
    }
}
