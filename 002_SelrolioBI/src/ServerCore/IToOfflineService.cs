using System;
using System.ServiceModel;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 供 pc 端调用的 WCF服务契约
    /// </summary>
    public interface IToOfflineService
    {
        /// <summary>
        /// 远程调用 pc 端的方法
        /// </summary>
        /// <param name="commandName">命令名</param>
        /// <param name="parameter">参数</param>
        /// <param name="custid">客户Id（账套）</param>
        /// <param name="branchno">门店编号</param>
        /// <returns>运行结果</returns>
        [OperationContract]
        [FaultContract(typeof(FaultData))]
        string Execute(String commandName, String parameter, int custid, String branchno);

        /// <summary>
        /// 检查服务端和 pc 端的连通性
        /// </summary>
        /// <param name="testMessage">连通性检查信息</param>
        /// <returns>服务端运行如果正常，则会返回 true;否则，将抛出异常</returns>
        [OperationContract(AsyncPattern = false)]
        [FaultContract(typeof(FaultData))]
        bool TestConnect(String testMessage);
    }
}
