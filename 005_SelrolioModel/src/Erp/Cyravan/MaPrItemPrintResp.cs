namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 大标签打印列配置
    /// </summary>
    public class MaPrItemPrintResp
    {
    }
}
