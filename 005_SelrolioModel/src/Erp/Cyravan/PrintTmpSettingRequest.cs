namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取打印模板设置请求
    /// </summary>
    public class PrintTmpSettingRequest
    {
        public string sig { get; set; }
    }
}
