/*
 * Holds shared helpers for the customised promotion class. serialNumber scores candidate quantity
 * combinations against the cart lines in EquallyShoppingCartItem. GetVipFlowList loads a member's
 * purchase history, and Timeslot checks a time-of-day window. SpecialFreshMerchandise18 stamps
 * special-price promotions onto items whose res_item is 18 characters long. That last routine
 * filters the shared PromotionList three times, relying on Timeslot and WorkingDay, and writes its
 * results onto the passed-in items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.BI.ZhongTai;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using Selrolio.Model.Erp;
using System.Data;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 定制促销
    /// </summary>
    public partial class BusinessPromotionYS
    {
        #region 属性
        /// <summary>
        /// 促销列表
        /// </summary>
        public List<PromotionDetail> PromotionList { get; set; } = new List<PromotionDetail>();
        /// <summary>
        /// 兼容的促销
        /// </summary>
        private List<string> jianxian { get; set; } = new List<string>();
        /// <summary>
        /// 特价内容
        /// </summary>

        public List<SpecDetailBak> SpecDetailBakList { get; set; } = new List<SpecDetailBak>();

        /// <summary>
        /// 库存拆分
        /// </summary>       
        private List<Item> SplitItem = new List<Item>();
        #endregion


        //==========公共方法==========
        /// <summary>
        /// 平衡计算
        /// </summary>
        /// <param name="dt">优惠日志</param>
        /// <param name="sheetObj">表格参数</param>
        /// <param name="list">数量集合</param>
        /// <returns></returns>
        private int serialNumber(List<PromotionDetail> dt, List<PromotionDetail> sheetObj, List<List<decimal>> list)
        {
            //存放单笔优惠总金额对应产品
            Dictionary<int, decimal> dic = new Dictionary<int, decimal>();

            // Each entry of list is one candidate combination, where list[i][x] multiplies the
            // quantities for sheetObj[x]; dic keeps the score of candidate i and stays 0 when the
            // candidate brings no gain.
            for (int i = 0; i < list.Count(); i++)
            {
                dic.Add(i, 0);

                //优惠商品组
                List<PromotionDetail> promePrice = new List<PromotionDetail>();

                // Every dt row sharing sheetObj[x]'s item_subno is scaled by the candidate's
                // multiplier, so one item can contribute several rows.
                for (int x = 0; x < sheetObj.Count(); x++)
                {
                    //取出优惠明细
                    foreach (var t in dt.Where(O => O.item_subno == sheetObj[x].item_subno).ToList())
                    {
                        //购买数量
                        promePrice.Add(new PromotionDetail()
                        {
                            item_subno = t.item_subno,
                            buy_qty = t.buy_qty * list[i][x],
                            new_saleprice = t.new_saleprice
                        });
                    }
                }

                //计算预扣数量 单笔优惠总金额
                List<Item> itemList = new List<Item>();
                foreach (var p in promePrice)
                {
                    // Rows are merged per item_subno: yuqty sums quantity times promotion price
                    // and sale_qty sums quantity, e.g. two rows (A, qty 1, price 8) become A with
                    // yuqty 16 and sale_qty 2.
                    var item_subno = p.item_subno;
                    var buy_qty = p.buy_qty;
                    var new_saleprice = p.new_saleprice;
                    var Subsidy_Left = itemList.Where(O => O.item_subno == item_subno).FirstOrDefault();
                    if (Subsidy_Left == null)
                    {
                        itemList.Add(new Item()
                        {
                            item_subno = item_subno,
                            yuqty = buy_qty * new_saleprice,
                            sale_qty = buy_qty
                        });
                    }
                    else
                    {
                        Subsidy_Left.yuqty = Subsidy_Left.yuqty + buy_qty * new_saleprice;
                        Subsidy_Left.sale_qty = Subsidy_Left.sale_qty + buy_qty;
                    }
                }

                decimal singleOrderTotalAmount = 0;
                //计算商品价值
                foreach (var key in itemList)
                {
                    // The item's cart lines are consumed from the highest sale_price downwards, so
                    // the cart value is the most expensive way to cover the required quantity.
                    List<Item> cartList = EquallyShoppingCartItem.Where(p => p.item_subno == key.item_subno).OrderByDescending(p => p.sale_price).ToList();
                    decimal saleQty = key.sale_qty;
                    foreach (var cartItem in cartList)
                    {
                        // Only a line larger than the remaining need is priced partially; the
                        // equal and smaller branches both take the whole line. Example: need 2,
                        // lines (price 10, qty 1) and (price 9, qty 3) give 10 + 9 = 19.
                        if (cartItem.sale_qty > saleQty)
                        {
                            singleOrderTotalAmount = singleOrderTotalAmount + (saleQty * cartItem.sale_price);
                            saleQty = 0;
                        }
                        else if (cartItem.sale_qty == saleQty)
                        {
                            singleOrderTotalAmount = singleOrderTotalAmount + cartItem.sale_qty * cartItem.sale_price;
                            saleQty = saleQty - cartItem.sale_qty;
                        }
                        else if (cartItem.sale_qty < saleQty)
                        {
                            singleOrderTotalAmount = singleOrderTotalAmount + cartItem.sale_qty * cartItem.sale_price;
                            saleQty = saleQty - cartItem.sale_qty;
                        }
                        // When the cart holds less than needed, saleQty never reaches zero and
                        // only the quantity actually present is valued.
                        if (saleQty == 0)
                        {
                            break;
                        }
                    }
                }
                //系统总优惠金额
                decimal price = itemList.Sum(p => p.yuqty);
                // Continuing the example, 19 − 16 = 3 is stored for this candidate; a zero or
                // negative gap leaves the score at 0.
                if (singleOrderTotalAmount - price > 0)
                {
                    dic[i] = singleOrderTotalAmount - price;
                }
            }
            // list must be non-empty or First throws; -1 tells the caller that no candidate
            // produced a positive gap.
            if (dic.OrderByDescending(p => p.Value).First().Value == 0)
            {
                return -1;
            }
            // OrderByDescending is stable, so among equal scores the lowest index wins.
            return dic.OrderByDescending(p => p.Value).First().Key;
        }

        /// <summary>
        /// 获取会员购买记录
        /// </summary>
        private List<VipFlow> GetVipFlowList(VipInfo vipinfo, string sdate, string edata, string item_subno, string spec_flowid, string res_item_subno)
        {
            // The Zhongtai channel queries by card_no; every other channel queries by card_id.
            if (ZhongTaiBI.IsZhongTai(_sysLogChannel))
            {
                return _saleOrderDI.GetPromotionVipFlowListZT(vipinfo.card_no, sdate, edata, item_subno, spec_flowid, res_item_subno);
            }
            return _saleOrderDI.GetPromotionVipFlowList(vipinfo.card_id, sdate, edata, item_subno, spec_flowid, res_item_subno);
        }

        /// <summary>
        /// 时间段判断（不判断日期）
        /// </summary>
        /// <param name="bt">开始时间</param>
        /// <param name="et">结束时间</param>
        /// <returns></returns>
        private bool Timeslot(DateTime bt, DateTime et)
        {
            // Only the time-of-day parts of the bounds are compared; their dates are ignored.
            string etnl = et.ToShortTimeString();
            // An end time whose short string starts with "00", the midnight hour in a 24-hour
            // format, makes the check pass at any time of day.
            if (etnl.StartsWith("00"))
            {
                return true;
            }
            // Round-tripping through the short time string places all three values on today's date
            // and drops seconds. Example: window 08:00–20:00 at 21:15 returns false, and both
            // bounds are inclusive.
            DateTime nt = Convert.ToDateTime(DateTime.Now.ToShortTimeString());
            DateTime start = Convert.ToDateTime(bt.ToShortTimeString());
            DateTime end = Convert.ToDateTime(etnl);
            if (DateTime.Compare(nt, start) >= 0 && DateTime.Compare(end, nt) >= 0)
            {
                //nt时间大于start并且end大于nt
                return true;
            }
            else
            {
                return false;
            }
        }
        #region 民政生鲜18
        /// <summary>
        /// 民政生鲜18
        /// 只有 res_item 长度为18 时才需执行判断逻辑
        /// </summary>
        /// <param name="itemList">商品列表(开单中)</param>
        /// <param name="BranchNo">店号</param>
        private void SpecialFreshMerchandise18(List<Item> itemList, string BranchNo)
        {
            try
            {
                // The branch found for BranchNo supplies the branch_id that filters every
                // promotion query below.
                ThisBranchInfo branch = ThisBranchInfo?.Where(a => a.branch_no == BranchNo).FirstOrDefault();

                foreach (Item item in itemList)
                {
                    // Items without an 18-character res_item keep their current promotion fields.
                    if (string.IsNullOrEmpty(item.res_item) || item.res_item.Length != 18)
                    {
                        continue;
                    }

                    // AA promotions match when the outer date window contains the current moment.
                    List<PromotionDetail> promotionlist = PromotionList?.Where(
                        a => a.price_type == "AA"
                        && a.item_subno == item?.item_subno
                        && a.branch_id == branch.branch_id
                        && a.outstart_date <= DateTime.Now && a.outend_date >= DateTime.Now
                        )?.ToList();
                    //活动方案多取sn最大值
                    var Promotion = promotionlist?.Where(a => a.sn == promotionlist.Max(b => b.sn))?.FirstOrDefault();
                    // The promotion with the highest sn is taken; Max runs only per element, so an
                    // empty list yields null and leaves the item unchanged.
                    if (Promotion != null)
                    {
                        item.spec_flag = Promotion.price_type;
                        item.spec_flowid = Promotion.flow_id;
                    }

                    // AB promotions match on the time-of-day window and are then passed through
                    // WorkingDay.
                    promotionlist = PromotionList?.Where(
                        a => a.price_type == "AB"
                        && a.item_subno == item?.item_subno
                        && a.branch_id == branch.branch_id
                        && Timeslot(a.Instart_date, a.Inend_date)
                        )?.ToList();

                    promotionlist = WorkingDay(promotionlist);

                    Promotion = promotionlist?.Where(a => a.sn == promotionlist.Max(b => b.sn))?.FirstOrDefault();
                    // An AB match overwrites the flag and flow id set by AA and also sets the
                    // member special integral.
                    if (Promotion != null)
                    {
                        item.vip_spec_integral = Promotion.Spec_jf;
                        item.spec_flag = Promotion.price_type;
                        item.spec_flowid = Promotion.flow_id;
                    }
                    // BA is applied last, so its match takes precedence over both AB and AA.
                    promotionlist = PromotionList?.Where(
                        a => a.price_type == "BA"
                        && a.item_subno == item?.item_subno
                        && a.branch_id == branch.branch_id
                        && Timeslot(a.Instart_date, a.Inend_date)
                        )?.ToList();
                    promotionlist = WorkingDay(promotionlist);

                    Promotion = promotionlist?.Where(a => a.sn == promotionlist.Max(b => b.sn))?.FirstOrDefault();
                    if (Promotion != null)
                    {
                        item.vip_spec_integral = Promotion.Spec_jf;
                        item.spec_flag = Promotion.price_type;
                        item.spec_flowid = Promotion.flow_id;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception whose message is the method name
                // followed directly by the original message.
                throw new Exception("方法：" + System.Reflection.MethodBase.GetCurrentMethod().Name + ex.Message);
            }
        }
        #endregion
    }
}
