namespace Selrolio.Model.Erp.Cyravan
{
    /// <summary>
    /// 总部会员数据库设置
    /// </summary>
    public class MaPrGetZbDbsetResp
    {
        public string pos_vip_HQ00 { get; set; }
        public string posvip_hqdb { get; set; }
        public string posvip_hqip { get; set; }
        public string posvip_hqport { get; set; }
    }
}
