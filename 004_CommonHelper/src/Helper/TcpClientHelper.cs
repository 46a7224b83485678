/*
 * Wraps a TcpCli connection for sending text commands and logs close failures to the given
 * SysLogChannel. Init must run before any send: it creates the client with a UTF-8 Coder and the
 * reconnect settings, then connects. Send and SendText return false without sending while the
 * client is missing or not connected.
 */
using System;
using Selrolio.Lib.Imps.Tcp;
using Selrolio.Model.Sys;

namespace Selrolio.Lib.Helper
{
    public class TcpClientHelper
    {
        private SysLogChannel _sysLogChannel;
        public TcpClientHelper(SysLogChannel sysLogChannel) {
            _sysLogChannel = sysLogChannel;
        }

        #region 成员属性
       
        public TcpCli TcpCliet { get; private set; }
        #endregion 成员属性

        #region TCP相关方法
        /// <summary>
        /// Errors from Close are logged and not rethrown; before Init the client is null, and that
        /// exception is logged the same way.
        /// </summary>
        public void CloseConnect()
        {
            try {
                TcpCliet.Close();
            } catch (Exception ex) {
                SysLogHelper.Error(_sysLogChannel, ex);
            }
        }
        /// <summary>
        /// 初始化TCP连接
        /// </summary>
        public void Init(string ip, int port,int reConnectTime, int reConnectTimes)
        {
            // The reconnect interval and count are passed to TcpCli as given.
            TcpCliet = new TcpCli(new Coder(Coder.EncodingMothord.UTF8), ip, port, reConnectTime, reConnectTimes);
            //建立连接
            TcpCliet.Connect();
        }
        public bool Send(TcpCmommandEnum cmd, string branchKey,string parameter)
        {
            if (TcpCliet == null) {
                return false;
            }

            if (!TcpCliet.IsConnected)
            {
                return false;
            }

            // The line sent is "Forward", the branch key, the enum member name from cmd.ToString()
            // and the encoded parameter, separated by spaces and ended by CRLF.
            parameter = EncryptHelper2.EnBase64String(parameter, "utf-8");
            string txt = string.Format("Forward {0} {1} {2}\r\n", branchKey, cmd.ToString(), parameter);
            TcpCliet.SendText(txt);
            return true;
        }
        public bool SendText(string msg)
        {
            if (TcpCliet == null)
            {
                return false;
            }

            if (!TcpCliet.IsConnected)
            {
                return false;
            }

            TcpCliet.SendText(msg);
            return true;
        }
        #endregion
    }
}
