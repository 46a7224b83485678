namespace Selrolio.Model.Sys
{
    /// <summary>
    /// 门店类型：1总部，2分店，3独立店
    /// </summary>
    public static class BranchType
    {
        /// <summary>
        /// 是否分店
        /// </summary>
        public static bool IsBranchTypeSubBr(string branchType)
        {
            return branchType?.Trim() == "2";
        }

        /// <summary>
        /// 是否总部或独立店
        /// </summary>
        public static bool IsBranchTypeHQOrSingle(string branchType)
        {
            return branchType?.Trim() == "1" || branchType?.Trim() == "3";
        }
    }
}
