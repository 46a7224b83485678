namespace LordaTec.Model
{
    /// <summary>
    /// 商品类别
    /// </summary>
    public class ItemCls
    {
        public string Id { get; set; }
    }
}
