namespace Selrolio.Model.Erp.PDA
{
    //卡券相关 支持终端类型获取
    public class SsPrGetVipType
    {
        /// <summary>
        /// Both fields are strings and stay null unless set. type_no has the same name and type as
        /// in the VIP detail classes.
        /// </summary>
        public string type_no { set; get; }//卡类型编号
        public string type_name { set; get; }//卡类型名称
    }
}
