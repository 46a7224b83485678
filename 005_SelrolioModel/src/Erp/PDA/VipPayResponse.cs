namespace Selrolio.Model.Erp.PDA
{
    //会员余额支付相关
    public class VipPayResponse
    {
        public string ret { set; get; }//交易是否成功（ 1成功 0失败 成功时返回pos_vip_retail 卡信息 ），并且更新积分
        public string msg { set; get; }//返回信息
        public string ls_exei { set; get; }//交易号,查询的时候传此参数查询
        public string Card_no { set; get; }//根据卡种类值取积分
        public string Card_pw { set; get; }//卡密码
        public string Card_amt { set; get; }//交易后卡余额
        public string vip_integral { set; get; }//会员剩余积分
        public string vip_name { set; get; }//会员姓名
        public string Vip_mobile { set; get; }//接收短信手机号
        public string orderId { set; get; }//中台订单号
    }
}
