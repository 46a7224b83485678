namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 程序类型
    /// </summary>
    public enum EnumFuncType
    {
        /// <summary>
        /// 无类型
        /// </summary>
        None = -1,

        /// <summary>
        /// 商家助手公众号总类型
        /// </summary>
        BossAppId = 0,

        /// <summary>
        /// 订单批量查询
        /// </summary>
        OrderFormWeixinAppId = 1,

        /// <summary>
        /// 门店收银对账
        /// </summary>
        OrderFormAppAppId = 2,

        /// <summary>
        /// 省心补货
        /// </summary>
        SUPPLYAPPID = 3,

        /// <summary>
        /// 自助服务
        /// </summary>
        SelfShopAppId = 4,

        /// <summary>
        /// 掌中柜模块
        /// </summary>
        ZzgAppId = 5,

        /// <summary>
        /// 贷款超市模块
        /// </summary>
        LoanAppId = 6,

        /// <summary>
        /// 经营数据屏
        /// </summary>
        ScreenAppId = 7,

        /// <summary>
        /// 每日经营
        /// </summary>
        CURRENCYREPORTAPPID = 8,

        /// <summary>
        /// 商家助手
        /// </summary>
        BOSS = BossAppId,

        /// <summary>
        /// 省心补货
        /// </summary>
        SUPPLY = SUPPLYAPPID,

        /// <summary>
        /// 经营数据屏
        /// </summary>
        SCREEN = ScreenAppId,

        /// <summary>
        /// 云店助手
        /// </summary>
        CYRAVAN = 9,

        /// <summary>
        /// 数据魔方
        /// </summary>
        DATACUBEAPPK = 10,

        /// <summary>
        /// 商家助手第三方
        /// </summary>
        BOSSTHIRD = 11,

        /// <summary>
        /// 收银
        /// </summary>
        CASHIER = 12,

        /// <summary>
        /// 餐饮
        /// </summary>
        CATERING = 13
    }
}
