/*
 * Two small carriers: a member lookup reply made of text fields, and a cash register number
 * exposed under two property names.
 */
namespace Selrolio.Model.Erp.Other
{
    public class MPVipInfo
    {
        /// <summary>
        /// 成功： 0， 失败：-1
        /// </summary>
        public string ret { get; set; }
        /// <summary>
        /// 返回的说明
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 会员卡号，java默认就是手机号
        /// </summary>
        public string card_no { get; set; }
        /// <summary>
        /// 会员姓名，可以为空，
        /// </summary>
        public string card_name { get; set; }
        /// <summary>
        /// 积分，用于显示判断，可以为零
        /// </summary>
        public string card_jf { get; set; }
    }

    public class PdaPosCodeModel
    {
        public string cash_no { get; set; }
        /// <summary>
        /// Alias of cash_no with no storage of its own. Reading or writing either name sees the
        /// same value.
        /// </summary>
        public string CachNo
        {
            get
            {
                return cash_no;
            }
            set
            {
                cash_no = value;
            }
        }
    }
}
