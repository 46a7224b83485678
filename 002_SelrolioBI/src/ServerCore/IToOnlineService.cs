using System;
using System.ServiceModel;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// 供 服务端 调用的 WCF服务契约
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IToOfflineService))]
    public interface IToOnlineService
    {
        #region 会话
        /// <summary>
        /// 注册登录
        /// </summary>
        /// <param name="branchKey">门店关键字</param>
        [OperationContract(IsOneWay = false)]
        bool LogonIn(String branchKey);
        /// <summary>
        /// 心跳检测（注册更新到期时间）
        /// </summary>
        /// <param name="branchKey">门店关键字</param>
        [OperationContract(IsOneWay = true)]
        void Heart(String branchKey);
        #endregion
    }
}
