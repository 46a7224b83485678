namespace Selrolio.Model.Erp.PDA
{
    // 获取商品资料
    public class SsPrGetItemDetailPre
    {
        public string sheet_no { set; get; }//小票-打印上送必填
        public string flow_id { set; get; }//小票明细中的该条记录的id-打印上送必填
        public string item_no { set; get; }//货号 必传
        public string item_subno { set; get; }//商品条码
        /// <summary>
        /// Prices, quantity, amount and rate are decimals, so an unset one is sent as 0 rather than
        /// left out. sheet_no and flow_id stay null until set.
        /// </summary>
        public decimal source_price { set; get; }//进价 必传
        public decimal sale_price { set; get; }//零售价 必传
        public decimal sale_qty { set; get; }//数量 必传
        public decimal sale_amt { set; get; }//金额 必传
        public decimal deduct_rate { set; get; }//折扣
        public string spec_flag { set; get; }//特殊类型 0无 10赠送 20厂商补贴(扣减金额) 30厂商补贴(变折扣) 40固定金额
        public string spec_flowid { set; get; }//等于0 表示不是特殊类型
    }
}
