namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 门店设置（CustConfig/CustSet.json）
    /// </summary>
    public class CustSetModel
    {
        /// <summary>
        /// 客户号
        /// </summary>
        public int CustId { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public string IsEnable { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public string IsSelect { get; set; }

        /// <summary>
        /// 商家助手
        /// </summary>
        public string BoosApp { get; set; }

        /// <summary>
        /// 省心补货
        /// </summary>
        public string SupplyApp { get; set; }

        /// <summary>
        /// 经营数据屏
        /// </summary>
        public string ScreenApp { get; set; }

        /// <summary>
        /// 数据魔方
        /// </summary>
        public string DatacubeApp { get; set; }

        /// <summary>
        /// 云店助手
        /// </summary>
        public string CYRAVANApp { get; set; }

        /// <summary>
        /// 是否中台
        /// </summary>
        public string IsZhongTai { get; set; }
    }
}
