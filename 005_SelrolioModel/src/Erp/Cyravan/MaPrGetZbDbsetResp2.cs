namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 总部数据库设置
    /// </summary>
    public class MaPrGetZbDbsetResp2
    {
        public string PosHq00 { get; set; }
        public string PosHqdb { get; set; }
        public string PosHqip { get; set; }
        public string PosHqport { get; set; }
    }
}
