using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Selrolio.Lib.Imps.Tcp
{
    /// <summary>
    /// TCP客户端：连接云端指令服务器，按行（\r\n结尾）收发文本报文。
    /// 连接和接收在后台线程中进行，连接成功触发ConnectedServer，每收到一行触发一次ReceivedDatagram。
    /// </summary>
    public class TcpCli
    {
        #region 字段
        /// <summary>
        /// 接收缓冲区大小
        /// </summary>
        private const int BufferSize = 8192;

        /// <summary>
        /// 连接成功后等待事件挂载的最长时间（毫秒）
        /// </summary>
        private const int WaitHandlerMilliseconds = 2000;

        private readonly Coder _coder;
        private readonly string _ip;
        private readonly int _port;
        private readonly int _reConnectTime;
        private readonly int _reConnectTimes;
        private readonly object _sendLock = new object();
        private readonly ManualResetEvent _closeEvent = new ManualResetEvent(false);
        private Socket _socket;
        private Thread _thread;
        private volatile bool _isClosed;
        private volatile bool _isConnected;
        #endregion 字段

        #region 事件
        /// <summary>
        /// 已连接服务器
        /// </summary>
        public event NetEvent ConnectedServer;

        /// <summary>
        /// 收到一条报文
        /// </summary>
        public event NetEvent ReceivedDatagram;
        #endregion 事件

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="coder">编码器</param>
        /// <param name="ip">服务器地址</param>
        /// <param name="port">服务器端口</param>
        /// <param name="reConnectTime">重连间隔（秒）</param>
        /// <param name="reConnectTimes">连接失败或断开后的重连次数，0为不重连</param>
        public TcpCli(Coder coder, string ip, int port, int reConnectTime, int reConnectTimes)
        {
            _coder = coder ?? throw new ArgumentNullException(nameof(coder));
            _ip = ip;
            _port = port;
            _reConnectTime = reConnectTime;
            _reConnectTimes = reConnectTimes;
        }

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
        }

        /// <summary>
        /// 开始连接服务器（异步，在后台线程中连接并接收数据）
        /// </summary>
        public void Connect()
        {
            if (_isClosed || _thread != null)
            {
                return;
            }
            _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Name = "TcpCli " + _ip + ":" + _port;
            _thread.Start();
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
            _isClosed = true;
            _isConnected = false;
            _closeEvent.Set();
            CloseSocket(_socket);
        }

        /// <summary>
        /// 发送文本（调用方负责以\r\n结尾）
        /// </summary>
        /// <param name="datagram">文本</param>
        public void SendText(string datagram)
        {
            Socket socket = _socket;
            if (!_isConnected || socket == null || string.IsNullOrEmpty(datagram))
            {
                return;
            }
            byte[] data = _coder.GetTextBytes(datagram);
            lock (_sendLock)
            {
                try
                {
                    int sent = 0;
                    while (sent < data.Length)
                    {
                        sent += socket.Send(data, sent, data.Length - sent, SocketFlags.None);
                    }
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    //发送失败视为断开
                    _isConnected = false;
                    CloseSocket(socket);
                    throw new IOException("TCP发送失败：" + ex.Message, ex);
                }
            }
        }

        #region 后台线程
        /// <summary>
        /// 连接、接收，失败或断开后按设置重连
        /// </summary>
        private void Run()
        {
            int times = 0;
            while (!_isClosed)
            {
                Socket socket = null;
                try
                {
                    IPAddress address = GetAddress(_ip);
                    socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    _socket = socket;
                    if (_isClosed)
                    {
                        break;
                    }
                    socket.Connect(new IPEndPoint(address, _port));
                    _isConnected = true;
                    times = 0;
                    OnConnectedServer();
                    ReceiveLoop(socket);
                }
                catch (Exception)
                {
                    //连接失败或接收异常，按重连设置处理
                }
                finally
                {
                    _isConnected = false;
                    CloseSocket(socket);
                }

                if (_isClosed || times >= _reConnectTimes)
                {
                    break;
                }
                times++;
                if (_closeEvent.WaitOne(Math.Max(_reConnectTime, 1) * 1000))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 接收数据，按行拆分报文
        /// </summary>
        private void ReceiveLoop(Socket socket)
        {
            byte[] buffer = new byte[BufferSize];
            MemoryStream pending = new MemoryStream();
            while (!_isClosed)
            {
                int size = socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                if (size <= 0)
                {
                    //服务器关闭连接
                    return;
                }
                int start = 0;
                for (int i = 0; i < size; i++)
                {
                    if (buffer[i] != (byte)'\n')
                    {
                        continue;
                    }
                    pending.Write(buffer, start, i - start);
                    start = i + 1;
                    byte[] line = pending.ToArray();
                    pending.SetLength(0);
                    int length = line.Length;
                    if (length > 0 && line[length - 1] == (byte)'\r')
                    {
                        length--;
                    }
                    if (length > 0)
                    {
                        OnReceivedDatagram(_coder.GetEncodingString(line, length));
                    }
                }
                if (start < size)
                {
                    pending.Write(buffer, start, size - start);
                }
            }
        }

        /// <summary>
        /// 触发连接成功事件（事件在Connect之后才挂载，稍等挂载完成）
        /// </summary>
        private void OnConnectedServer()
        {
            int waited = 0;
            while (ConnectedServer == null && waited < WaitHandlerMilliseconds && !_isClosed)
            {
                Thread.Sleep(20);
                waited += 20;
            }
            Raise(ConnectedServer, new NetEventArgs(new Session(string.Empty)));
        }

        /// <summary>
        /// 触发收到报文事件
        /// </summary>
        private void OnReceivedDatagram(string datagram)
        {
            Raise(ReceivedDatagram, new NetEventArgs(new Session(datagram)));
        }

        /// <summary>
        /// 调用事件，处理方法的异常不影响接收
        /// </summary>
        private void Raise(NetEvent handler, NetEventArgs e)
        {
            if (handler == null || _isClosed)
            {
                return;
            }
            try
            {
                handler(this, e);
            }
            catch (Exception)
            {
                //事件处理方法自行记录日志
            }
        }
        #endregion 后台线程

        /// <summary>
        /// 解析服务器地址
        /// </summary>
        private static IPAddress GetAddress(string ip)
        {
            IPAddress address;
            if (IPAddress.TryParse(ip, out address))
            {
                return address;
            }
            IPAddress[] addresses = Dns.GetHostAddresses(ip);
            foreach (IPAddress item in addresses)
            {
                if (item.AddressFamily == AddressFamily.InterNetwork)
                {
                    return item;
                }
            }
            if (addresses.Length > 0)
            {
                return addresses[0];
            }
            throw new ArgumentException("无法解析服务器地址：" + ip);
        }

        /// <summary>
        /// 关闭套接字
        /// </summary>
        private static void CloseSocket(Socket socket)
        {
            if (socket == null)
            {
                return;
            }
            try
            {
                if (socket.Connected)
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
            }
            catch (Exception)
            {
            }
            try
            {
                socket.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
