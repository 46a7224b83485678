namespace LordaTec.Model
{
    /// <summary>
    /// 会员
    /// </summary>
    public class Vip
    {
        public string Id { get; set; }
        public string VipClsId { get; set; }
        public VipCls VipClsMode { get; set; }
        public string BranchId { get; set; }
        public string CardFlag { get; set; }
        public string Status { get; set; }
        public double Balance { get; set; }
        public double EncryptBalance { get; set; }
        public string BeginDate { get; set; }
        public string EndDate { get; set; }
        public double Integral { get; set; }
    }
}
