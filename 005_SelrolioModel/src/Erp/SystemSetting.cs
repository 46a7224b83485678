namespace Selrolio.Model.Erp
{
    /// <summary>
    /// 系统变量
    /// </summary>
    public class SystemSetting
    {
        public string sys_var_id { get; set; }
        public string sys_var_value { get; set; }
    }
}
