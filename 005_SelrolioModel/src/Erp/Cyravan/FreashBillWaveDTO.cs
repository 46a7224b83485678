namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 波次单据DTO
    /// </summary>
    public class FreashBillWaveDTO
    {
        /// <summary>商品编码</summary>
        public string ItemId { get; set; }

        /// <summary>商品名称</summary>
        public string ItemName { get; set; }
    }
}
