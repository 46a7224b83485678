namespace Selrolio.Model.Erp.PDA
{
    //卡券相关
    public class SsPrInsertPosSaleRe
    {
        public string flow_no { set; get; }
        public string vip_no { set; get; }
        public string new_jf { set; get; }
        /// <summary>
        /// new_jf and total_jf are strings, so points must be parsed before any arithmetic. ret and
        /// msg are text like the other results.
        /// </summary>
        public string total_jf { set; get; }
        public string ret { set; get; }
        public string msg { set; get; }
        public string isinvoice_flag { set; get; }//开票状态 Y 已开票 N 未开票
        public string deservedIntegral { set; get; }//需赠送积分
        public string overIntegralLimit { set; get; }//赠送积分后是否超过积分上限 YES 超过 NO 未超过
    }
}
