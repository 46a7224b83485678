namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 中台实体卡查询结果
    /// </summary>
    public class ZhongTaiEntityCardsQueryResponse
    {
        public string cardGradeId { get; set; }
        public int defaultMoney { get; set; }
        public string entityCardNo { get; set; }
        public string erpCode { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public int? status { get; set; }
        public string tel { get; set; }
    }
}
