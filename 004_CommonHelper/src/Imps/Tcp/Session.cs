namespace Selrolio.Lib.Imps.Tcp
{
    /// <summary>
    /// 客户端会话：保存当前收到的一条报文
    /// </summary>
    public class Session
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="datagram">报文</param>
        public Session(string datagram)
        {
            Datagram = datagram;
        }

        /// <summary>
        /// 收到的报文（一行文本，不含行尾的\r\n）
        /// </summary>
        public string Datagram { get; private set; }
    }
}
