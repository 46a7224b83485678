namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// The int and decimal members (AsClsLevel, Level_Num, Li_Day, SalePrice) default to 0, so an
    /// unset value cannot be told apart from an explicit zero. The string members default to null.
    /// </summary>
    public class CallOfflineDTO
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// 时间开始
        /// </summary>
        public string AdtFrom { get; set; }
        /// <summary>
        /// 时间结束
        /// </summary>
        public string AdtTo { get; set; }
        /// <summary>
        /// 选择的branch
        /// </summary>
        public string AsBranchno { get; set; }
        /// <summary>
        /// 类型编号
        /// </summary>
        public string AsClsno { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        public string AsType { get; set; }
        /// <summary>
        /// 类型级数
        /// </summary>
        public int AsClsLevel { get; set; }
        /// <summary>
        /// 统计方式
        /// </summary>
        public string PassFlag { get; set; }
        /// <summary>
        /// 权限类型
        /// </summary>
        public string AsFlag { get; set; }
        /// <summary>
        /// 时间条件
        /// </summary>
        public string DateFlag { get; set; }
        /// <summary>
        /// 组合进去
        /// </summary>
        public string GroupFlag { get; set; }
        /// <summary>
        /// 单品类型
        /// </summary>
        public string ItemClsno { get; set; }
        public string TempFlag { get; set; }
        public int Level_Num { get; set; }
        public int Li_Day { get; set; }
        /// <summary>
        /// Decimal keeps the scale it was given, so 5 and 5.00 compare equal but print differently.
        /// </summary>
        public decimal SalePrice { get; set; }
        public string BranchFlag { get; set; }
        public string TypeFlag { get; set; }
        public string ItemNo { get; set; }
        public string OperType { get; set; }
    }
}
