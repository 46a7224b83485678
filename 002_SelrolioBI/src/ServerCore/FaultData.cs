using System.Runtime.Serialization;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// WCF服务异常信息
    /// </summary>
    [DataContract]
    public class FaultData
    {
    }
}
