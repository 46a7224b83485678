using System.Runtime.Serialization;

namespace Selrolio.BI.ServerCore
{
    /// <summary>
    /// WCF指令集
    /// </summary>
    [DataContract]
    public enum WCFCmommandEnum
    {
        /// <summary>
        /// 判断远程服务调用是否正常
        /// </summary>
        [EnumMember]
        SayHello = 1000,
        /// <summary>
        /// 余商app，余商数据的获取
        /// </summary>
        [EnumMember]
        YuShang_DataCall = 1001,
        /// <summary>
        /// 余商app 余商数据的获取（有权限）
        /// </summary>
        [EnumMember]
        YuShang_NewDataCall = 1014,
        /// <summary>
        /// 余商app 余商数据的获取（增加最新版本）
        /// </summary>
        [EnumMember]
        YuShang_NewDataCall16 = 1016,
        /// <summary>
        /// 时空数据接口
        /// </summary>
        [EnumMember]
        Wcf_QueryShopGrantInfo = 1002,
        /// <summary>
        /// 云订单接口
        /// </summary>
        [EnumMember]
        Wcf_QueryCloudOrder = 1003,
        /// <summary>
        /// CY云订单接口
        /// </summary>
        [EnumMember]
        Wcf_QueryCYCloudOrder = 1004,
        /// <summary>
        /// pda盘点接口
        /// </summary>
        [EnumMember]
        Wcf_PDA_Duplex = 1005,
        /// <summary>
        /// pda用户登录
        /// </summary>
        [EnumMember]
        Wcf_PDA_UserLogin =1006,
        /// <summary>
        /// 小程序订单接口
        /// </summary>
        [EnumMember]
        Wcf_MiniProgram_Duplex = 1007,
        /// <summary>
        /// 余商独立系统接口
        /// </summary>
        [EnumMember]
        Wcf_YSManage = 1008,
        /// <summary>
        /// ERP接口
        /// </summary>
        [EnumMember]
        Wcf_Erp_Duplex = 1009,
        /// <summary>
        /// 通货接口
        /// </summary>
        [EnumMember]
        Wcf_CurrencyReport_Duplex = 1010,
        /// <summary>
        /// 云订单-》小程序
        /// </summary>
        [EnumMember]
        Wcf_MiniProgramCloudOrder = 1011,
        /// <summary>
        /// 掌柜小秘书
        /// </summary>
        [EnumMember]
        Wcf_MerchantAssistant_Duplex = 1012,
        /// <summary>
        /// 可视化
        /// </summary>
        [EnumMember]
        Wcf_Visualization_Duplex = 1013,
        /// <summary>
        /// 提供进销存报表接口
        /// </summary>
        [EnumMember]
        Wcf_SupplyOrderRepot_Duplex = 1015,
    }
}
