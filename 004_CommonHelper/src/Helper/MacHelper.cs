using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Selrolio.Lib.Helper
{
    /// <summary>
    /// 本机网卡信息
    /// </summary>
    public static class MacHelper
    {
        /// <summary>
        /// 获取本机第一块已启用网卡（非回环）的MAC地址，格式如00:1A:2B:3C:4D:5E，取不到返回空串
        /// </summary>
        /// <returns>MAC地址</returns>
        public static string GetMacAddress()
        {
            NetworkInterface nic = GetNetworkInterfaces()
                .FirstOrDefault(x => x.GetPhysicalAddress().GetAddressBytes().Length > 0);
            if (nic == null)
            {
                return string.Empty;
            }
            return string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 获取本机的IPv4地址
        /// </summary>
        /// <returns>IP地址</returns>
        public static string[] GetCurSysIP()
        {
            List<string> ips = new List<string>();
            foreach (NetworkInterface nic in GetNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
                {
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ips.Add(address.Address.ToString());
                    }
                }
            }
            return ips.Distinct().ToArray();
        }

        /// <summary>
        /// 已启用的非回环网卡
        /// </summary>
        private static IEnumerable<NetworkInterface> GetNetworkInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.OperationalStatus == OperationalStatus.Up
                    && x.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }
    }
}
