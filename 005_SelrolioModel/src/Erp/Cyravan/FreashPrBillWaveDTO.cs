namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 波次编号DTO
    /// </summary>
    public class FreashPrBillWaveDTO
    {
        /// <summary>波次编号</summary>
        public string WaveNo { get; set; }
    }
}
