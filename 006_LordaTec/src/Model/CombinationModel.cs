namespace LordaTec.Model
{
    /// <summary>
    /// 组合促销单
    /// </summary>
    public class CombinationModel
    {
        public string SheetId { get; set; }
        public double num { get; set; }
    }
}
