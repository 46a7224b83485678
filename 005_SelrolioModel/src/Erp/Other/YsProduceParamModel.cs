/*
 * Query parameters with every field held as text, including the dates and page index; unset values
 * stay null.
 */
namespace Selrolio.Model.Erp.Other
{
    /// <summary>
    /// 门店盘点用的传参
    /// </summary>
    public class YsProduceParamModel
    {
        //手机号码----账号
        public string Mobile { get; set; }
        public string BranchNo { get; set; }
        public string StartDate { get; set; }

        public string EndDate { get; set; }
        //农场商品编码，单品码的左八位
        public string ItemNo { get; set; }
        //分类编码
        public string ItemclsNo { get; set; }
        //和账号权限相关，一般没有为空，或者按该编码匹配
        public string DataType { get; set; }
        /// <summary>
        /// PageIndex is a string, not an int, so whoever reads it must parse the page number.
        /// </summary>
        public string PageIndex { get; set; }
    }
}
