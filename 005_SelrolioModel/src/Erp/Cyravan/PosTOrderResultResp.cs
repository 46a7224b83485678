namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 销售模块返回信息响应实体
    /// </summary>
    public class PosTOrderResultResp
    {
        /// <summary>
        /// 销售单号
        /// </summary>
        public string SheetNo { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public string FlowNo { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipNo { get; set; }
        /// <summary>
        /// 新的积分
        /// </summary>
        public string NewJf { get; set; }
        /// <summary>
        /// 总的积分
        /// </summary>
        public string TotalJf { get; set; }
        /// <summary>
        /// 返回码
        /// </summary>
        public string Ret { get; set; }
        /// <summary>
        /// 返回消息
        /// </summary>
        public string Msg { get; set; }
    }
}
