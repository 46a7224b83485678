namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 会员类型
    /// </summary>
    public class VipTypeZT
    {
        public int type_id { get; set; }
        public string type_no { get; set; }
        public string type_name { get; set; }
    }
}
