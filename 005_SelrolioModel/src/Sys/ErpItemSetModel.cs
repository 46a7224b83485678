namespace Selrolio.Model.Sys
{
    /// <summary>
    /// ERP产品设置（ErpItemSet.json）
    /// </summary>
    public class ErpItemSetModel
    {
        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// PDA产品编码
        /// </summary>
        public string ProductCodeForPDA { get; set; }

        /// <summary>
        /// 汇总任务间隔（秒）
        /// </summary>
        public int SummaryJobInterval { get; set; }

        /// <summary>
        /// 是否处理消息
        /// </summary>
        public bool IsMessage { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string InitDBScriptUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string MerchantAssistantSqlUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudSupplyScriptUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderScriptUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string ERPScripUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string LoanDataScript { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string XdlLoanDataScript { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string FinanceLoanDataScript { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string VisualizationReportScript { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusiness { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusinessDI { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusinessPI { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusinessPO { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusinessPQ { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusinessYH { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CloudOrderBusinessDS { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string MainShopScriptUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string ScriptUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CurrencyReportScript { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string InsertUpdateSeriaNoSqlUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string InsertUpdateCustNoUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string DeleteSerialNo { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string QueryOfflineBranchInfoSqlUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string SelectBranchNoSqlUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string SelectBranchTypeSqlUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string CheckVersionSqlUrl { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string InsertUpdateAssistanRun { get; set; }

        /// <summary>
        /// 脚本路径
        /// </summary>
        public string InsertUpdateRowVersionTimestamp { get; set; }
    }
}
