namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台营销卡查询条件
    /// </summary>
    public class EntityCardRequest
    {
        public int cardCategoryId { get; set; }
        public string entityNo { get; set; }
    }
}
