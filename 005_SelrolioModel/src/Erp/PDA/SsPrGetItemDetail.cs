/*
 * Holds one item lookup result with status, message, prices and promotion fields; two getters
 * reshape stored values when read.
 */
using System;

namespace Selrolio.Model.Erp.PDA
{
    // 获取商品资料
    public class SsPrGetItemDetail
    {
        public string ret { set; get; }//状态 0失败 1成功 2其他情况
        public string msg { set; get; }//异常信息

        public string item_no { set; get; }//货号
        public string item_subno { set; get; }//条码
        public string item_name { set; get; }//商品
        public string unit_no { set; get; }//单位
        private string _item_size;
        public string item_size
        {
            set { _item_size = value; }
            // Returns an empty string only when the stored text is "null" ignoring case, so "NULL"
            // gives ""; null, blank and other text come back unchanged.
            get { return (!string.IsNullOrWhiteSpace(_item_size)&&_item_size.ToLower()=="null")?"": _item_size; }
        }//规格
        public string source_price { set; get; }//进价
        public string sale_price { set; get; }//零售价

        public string spec_flag { set; get; }//特殊类型
        public string spec_flowid { set; get; }//等于0 不是特殊类型
        public decimal deduct_rate { set; get; }//折扣类型 其他类型的时候会换成0
        public string res_item { set; get; }//特殊类型标记 10
        public decimal sale_qty { set; get; }//数量
        public decimal res_amt { set; get; }//固定金额
        public decimal min_saleprice { set; get; }//最低售价
        public string item_clsno { set; get; }//分类编码

        public string IsDiscout { get; set; }//打折商品0常规,1打折,2买赠

        public string count
        {
            set { }
            // The setter discards input; reading gives "1" when sale_qty is 0, otherwise its
            // decimal text, so 2.5 gives "2.5".
            get { return sale_qty == 0 ? "1" : sale_qty.ToString(); }
        }//数量
    }
}
