namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 获取扇区与密码请求
    /// </summary>
    public class SectorAndPwdRequest
    {
        public string access_token { get; set; }
        public string sig { get; set; }
    }
}
