namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 产品线系列
    /// </summary>
    public static class ProductCodeType
    {
        /// <summary>
        /// 蛙笑系列（餐饮、wx788、火锅、明优、断码）
        /// </summary>
        public static bool IsWXSerie(string productCode)
        {
            return InSerie(",4,15,19,21,29,", productCode);
        }

        /// <summary>
        /// 蛙笑全系列（含西饼）
        /// </summary>
        public static bool IsWXAllSerie(string productCode)
        {
            return InSerie(",4,15,18,19,21,29,32,", productCode);
        }

        /// <summary>
        /// 云商全系列（含海鼎）
        /// </summary>
        public static bool IsYSAllSerie(string productCode)
        {
            return InSerie(",2,5,24,27,", productCode);
        }

        /// <summary>
        /// 智亿全系列（含医疗、原10序列）
        /// </summary>
        public static bool IsZYAllSerie(string productCode)
        {
            return InSerie(",9,10,", productCode);
        }

        /// <summary>
        /// 云商、智亿系列
        /// </summary>
        public static bool IsYS_ZYSerie(string productCode)
        {
            return InSerie(",2,5,9,", productCode);
        }

        /// <summary>
        /// 云商、智亿全系列
        /// </summary>
        public static bool IsYS_ZYAllSerie(string productCode)
        {
            return IsYSAllSerie(productCode) || IsZYAllSerie(productCode);
        }

        private static bool InSerie(string serie, string productCode)
        {
            return !string.IsNullOrWhiteSpace(productCode) && serie.Contains("," + productCode.Trim() + ",");
        }
    }
}
