namespace LordaTec.Model
{
    /// <summary>
    /// 会员类别
    /// </summary>
    public class VipCls
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string IntegralFlag { get; set; }
        public double Discount { get; set; }
        public double Deposit { get; set; }
        public string PreferentialFlag { get; set; }
        public string PreferentialType { get; set; }
        public string PriceType { get; set; }
        public string SuperBranchGrantFlag { get; set; }
        public double Integralcondition { get; set; }
        public string ReturnCardFlag { get; set; }
    }
}
