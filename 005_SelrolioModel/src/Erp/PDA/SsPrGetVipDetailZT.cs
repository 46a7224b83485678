namespace Selrolio.Model.Erp.PDA
{
    //卡券相关
    public class SsPrGetVipDetailZT
    {
        public string ret { get;set;}//状态 0失败 1成功 2其他情况
        public string msg { get; set; }//状态SsPrGetVipDetail异常信息

        public string card_no { get; set; }//卡号
        public string card_name { get; set; }//姓名
        public string card_jf { get; set; }//积分
        public string type_no { get; set; }//卡类型
        public string type_nam { get; set; }//卡类型名称

        public string tel_no { get; set; }//电话号码
        public string card_amt { get; set; }//储值卡余额
        /// <summary>
        /// These four fields extend the SsPrGetVipDetail shape. All are strings, so discount must
        /// be parsed before it is used in arithmetic.
        /// </summary>
        public string preferentialType { set; get; }//0为非优惠类型，1为生日本月过当月生日，其他为优惠的类型 目前2为店员推荐 判断当前购物有打折商品则禁止
        public string plusMemberFlag { set; get; }//标示plus会员，0为非plus会员，1为plus会员
        public string userId { set; get; }
        public string discount { set; get; }//会员折扣，默认是1，数字表示折扣
    }
}
