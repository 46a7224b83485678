/*
 * Holds membership database connection settings; all four are strings, including the port, so
 * callers parse it before use.
 */
namespace Selrolio.Model.Erp.PDA
{
    //会员连接信息相关
    public class VipDbConnectResponse
    {
        public string pos_vip_HQ00 { set; get; }//Y启用总会员卡 N不启用
        public string posvip_hqdb { set; get; }//总会员卡的DB实例
        public string posvip_hqip { set; get; }//总会员卡对应的数据库IP
        public string posvip_hqport { set; get; }//总会员卡数据库端口
    }
}
