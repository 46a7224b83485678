/*
 * Three containers for pickup sale results. Each part, payment, detail lines and header, has its
 * own ret and msg pair, so one part can report a failure while another succeeds.
 */
using System.Collections.Generic;

namespace Selrolio.Model.Erp.PDA
{
    //提货相关
    public class SsPrPickSale
    {
        public SsPrPickPayDetail paydetail { set; get; }//销售支付明细
        public string paydetail_ret { set; get; }//销售支付明细的结果
        public string paydetail_msg { set; get; }//销售支付明细的异常信息

        public List<SsPrPickSaleDetail> saledetail { set; get; }//销售明细
        public string saledetail_ret { set; get; }//销售明细的结果
        public string saledetail_msg { set; get; }//销售明细的异常信息

        public SsPrPickSaleMaster salemaster { set; get; }
        public string salemaster_ret { set; get; }
        public string salemaster_msg { set; get; }
    }
    /// <summary>
    /// Same as SsPrPickSale except paydetail is a list, so one sale can carry several payment
    /// lines.
    /// </summary>
    public class SsPrPickSale2
    {
        public List<SsPrPickPayDetail> paydetail { set; get; }//销售支付明细
        public string paydetail_ret { set; get; }//销售支付明细的结果
        public string paydetail_msg { set; get; }//销售支付明细的异常信息

        public List<SsPrPickSaleDetail> saledetail { set; get; }//销售明细
        public string saledetail_ret { set; get; }//销售明细的结果
        public string saledetail_msg { set; get; }//销售明细的异常信息

        public SsPrPickSaleMaster salemaster { set; get; }
        public string salemaster_ret { set; get; }
        public string salemaster_msg { set; get; }
    }

    /// <summary>
    /// Carries only the header part with its own ret and msg.
    /// </summary>
    public class SaleMaster
    {
        public SsPrPickSaleMaster salemaster { set; get; }
        public string salemaster_ret { set; get; }
        public string salemaster_msg { set; get; }
    }
}
