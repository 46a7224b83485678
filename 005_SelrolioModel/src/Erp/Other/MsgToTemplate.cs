/*
 * Carries one message for a template: a decimal message id, OpenID and UnionID, heading, two
 * keywords, remark, time, user and memo as strings.
 */
namespace Selrolio.Model.Erp.Other
{
    public class MsgToTemplate
    {
        public decimal MsgID { get; set; }

        public string OpenID { get; set; }

        public string UnionID { get; set; }

        public string msg_first { get; set; }
        public string msg_keyword1 { get; set; }
        public string msg_keyword2 { get; set; }
        public string msg_remark { get; set; }

        public string msgtime { get; set; }
        public string msg_user { get; set; }
        public string memo { get; set; }
    }
}
