using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Resources;
using Selrolio.Lib.Helper;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// Holds service and link status flags. Static members are shared by every instance and outlive
    /// any one model, while instance members belong to a single model. Each _Old property pairs
    /// with the current property of the same name, and the int states all start at -1 until
    /// assigned.
    /// </summary>
    public class UIMainMonitorModel
    {
        /// <summary>
        /// Starts false, unlike IsApiWorking, which starts true.
        /// </summary>
        public static bool IsRestWorking { get; set; } = false;
        /// <summary>
        /// 本地Api服务状态
        /// </summary>
        public static bool IsApiWorking_Old { get; set; } = false;
        /// <summary>
        /// 本地Api服务状态
        /// </summary>
        public static bool IsApiWorking { get; set; } = true;
      

       /// <summary>
       /// This property is per instance, while its IsDBConnected_Old counterpart is static and
       /// shared by all instances.
       /// </summary>
       public  bool IsDBConnected { get; set; } = true;
        /// <summary>
        /// Db连接
        /// </summary>
        public static bool IsDBConnected_Old { get; set; } = false;

        /// <summary>
        /// 商城通信状态
        /// </summary>
        public int IsDuplexWorking { get; set; } = -1;
        /// <summary>
        /// 商城通信状态
        /// </summary>
        public static int IsDuplexWorking_Old { get; set; } = -1;
        /// <summary>
        /// 电网通信状态1
        /// </summary>
        public int IsCyravan1DuplexWorking { get; set; } = -1;
        /// <summary>
        /// 电网通信状态1
        /// </summary>
        public static int IsCyravan1DuplexWorking_Old { get; set; } = -1;
        /// <summary>
        /// 电网通信状态2
        /// </summary>
        public int IsCyravan2DuplexWorking { get; set; } = -1;
        /// <summary>
        /// 电网通信状态2
        /// </summary>
        public static int IsCyravan2DuplexWorking_Old { get; set; } = -1;
        /// <summary>
        /// 经营通信状态1
        /// </summary>
        public int IsBoss1DuplexWorking { get; set; } = -1;
        /// <summary>
        /// 经营通信状态1
        /// </summary>
        public static int IsBoss1DuplexWorking_Old { get; set; } = -1;
        
        /// <summary>
        /// 经营通信状态2
        /// </summary>
        public int IsBoss2DuplexWorking { get; set; } = -1;
        /// <summary>
        /// 经营通信状态2
        /// </summary>
        public static int IsBoss2DuplexWorking_Old { get; set; } = -1;

        /// <summary>
        /// Socket服务
        /// </summary>
        public static int IsSocketWorking { get; set; } = -1;

        public UIMainMonitorModel(SysLogChannel sysLogChannel)
        {
        }

    }

} // end namespace
