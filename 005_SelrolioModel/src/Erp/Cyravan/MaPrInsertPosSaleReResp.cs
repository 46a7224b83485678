namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 保存销售单（收款）返回信息
    /// </summary>
    public class MaPrInsertPosSaleReResp
    {
        public string FlowNo { get; set; }
        public string VipNo { get; set; }
        public string NewJf { get; set; }
        public string TotalJf { get; set; }
        public string Ret { get; set; }
        public string Msg { get; set; }
        public string deservedIntegral { get; set; }
        public string overIntegralLimit { get; set; }
    }
}
