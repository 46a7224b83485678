namespace LordaTec.Model
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class SysSetting
    {
        public string Id { get; set; }
        public string Value { get; set; }
    }
}
