namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 促销使用门店
    /// </summary>
    public class ThisBranchInfo
    {
        public string branch_id { get; set; }
        public string branch_no { get; set; }
        public string Pos { get; set; }
        public string Meal { get; set; }
        public string Takeout { get; set; }
        public string Shoptype { get; set; }
    }
}
