using System;

namespace Selrolio.Lib.Imps.Tcp
{
    /// <summary>
    /// 网络通讯事件参数
    /// </summary>
    public class NetEventArgs : EventArgs
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="client">客户端会话</param>
        public NetEventArgs(Session client)
        {
            Client = client;
        }

        /// <summary>
        /// 激发事件的客户端会话
        /// </summary>
        public Session Client { get; private set; }
    }
}
