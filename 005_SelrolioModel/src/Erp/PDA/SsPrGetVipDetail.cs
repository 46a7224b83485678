namespace Selrolio.Model.Erp.PDA
{
    //卡券相关
    public class SsPrGetVipDetail
    {
        public string ret { set; get; }//状态 0失败 1成功 2其他情况
        public string msg { set; get; }//状态SsPrGetVipDetail异常信息

        public string card_no { set; get; }//卡号
        public string card_name { set; get; }//姓名
        /// <summary>
        /// card_jf and card_amt are strings here, while SsPrNewVip holds card_jf as a decimal.
        /// </summary>
        public string card_jf { set; get; }//积分
        public string type_no { set; get; }//卡类型
        public string type_nam { set; get; }//卡类型名称

        public string tel_no { set; get; }//电话号码
        public string card_amt { set; get; }//储值卡余额
    }
}
