namespace Selrolio.Model.Erp.PDA
{
    //会员卡相关
    public class SsPrUpdateVipOpenid
    {
        /// <summary>
        /// ret is a string, so compare it as text, for example "1".
        /// </summary>
        public string ret{set;get;}//会员卡关联状态 1成功 0失败 2其他异常
        public string msg { set; get; }//会员卡关联状态 异常信息
    }
}
