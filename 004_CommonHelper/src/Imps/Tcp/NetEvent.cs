namespace Selrolio.Lib.Imps.Tcp
{
    /// <summary>
    /// 网络通讯事件委托
    /// </summary>
    /// <param name="sender">事件源（TcpCli）</param>
    /// <param name="e">事件参数</param>
    public delegate void NetEvent(object sender, NetEventArgs e);
}
