namespace Selrolio.Model.ZhongTai
{
    /// <summary>
    /// 中台接口返回码
    /// </summary>
    public enum ZhongTaiResponseEnum
    {
        SUCCESS = 0
    }
}
