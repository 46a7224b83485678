namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 三方助手与中间件指令集
    /// </summary>
    public enum TcpCmommandEnum
    {
        /// <summary>
        /// 登录
        /// </summary>
        Login,
        /// <summary>
        /// 掌中柜返回订单流水入库指令
        /// </summary>
        CreateOrderForZzg,
        /// <summary>
        /// 贷款超市拉数据指令
        /// </summary>
        PullLoanData,
        /// <summary>
        /// 新店王拉数据指令
        /// </summary>
        XdlPullLoanData,
        /// <summary>
        /// 执行ERP sql语句(主要操作商家ERP数据库，目前支持update,delete操作)
        /// </summary>
        UpdateSql,
        /// <summary>
        /// 中间件升级
        /// </summary>
        MiddlewareUpgrade,
        /// <summary>
        /// 奇虎贷数据拉取
        /// </summary>
        FinanceLoanData,
        /// <summary>
        /// 经营数据采集客户端拉取数据命令
        /// </summary>
        DataCollectClientConsole
    }
}
