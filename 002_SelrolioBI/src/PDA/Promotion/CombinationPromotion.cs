/*
 * Prices a PDA request against combination promotions. Requests are split into fresh and non-fresh
 * items, and the non-fresh items are matched to vouchers whose every rule row they satisfy. Each
 * greedy allocation of those quantities to the vouchers becomes one FangAnMetrix row, and each row
 * is priced as voucher units plus leftovers at original price. The cheapest row is then expanded,
 * with leftovers, fresh items and the original total priced into one PromotionResp. GetPrice must
 * run its steps in order: TaocanDic, FangAnMetrix and the request lists are instance state filled
 * by one step and read by the next, and every row column follows TaocanDic's key order.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selrolio.BI.PDA.Promotion
{
    /// <summary>
    /// 组合促销方案
    /// </summary>
    public class CombinationPromotion : AbsPromotion
    {
        /// <summary>
        /// Passed as the promotion type to every _saleOrderDI.GetList rule query, so only rules of
        /// this type are matched.
        /// </summary>
        public override string PromotionType { get; set; } = "AG";

        /// <summary>
        /// 错误商品
        /// </summary>
        public List<ErrorItem> ErrorItemList { get; set; } = new List<ErrorItem>();

        /// <summary>
        /// 非生鲜商品请求列表
        /// </summary>
        public List<CombinationReq> NoFreshMerchandiseListReq { get; set; } = new List<CombinationReq>();

        /// <summary>
        /// 生鲜商品请求列表
        /// </summary>
        public List<CombinationReq> FreshMerchandiseListReq { get; set; } = new List<CombinationReq>();

        /// <summary>
        /// 未包含在套餐中的非生鲜商品请求列表
        /// </summary>
        public List<CombinationReq4> NoFreshMerchandiseNotIncludedInThePackageListReq { get; set; } = new List<CombinationReq4>();

        /// <summary>
        /// 组合促销组
        /// </summary>
        public Dictionary<string, List<Goods>> TaocanDic { get; set; } = new Dictionary<string, List<Goods>>();

        /// <summary>
        /// 分配矩阵
        /// </summary>
        public List<List<int>> FangAnMetrix { get; set; } = new List<List<int>>();

        #region Method

        /// <summary>
        /// 获取组合促销方案价格
        /// </summary>
        /// <param name="reqSource">请求列表</param>
        public PromotionResp GetPrice(List<CombinationReq> reqSource)
        {
            // 1.初始化请求商品
            InitReqParm(reqSource);

            // When every non-fresh item was rejected, or the request holds only fresh items, null
            // is returned before any rule query, so fresh items alone get no response from this
            // method.
            if (NoFreshMerchandiseListReq.Count == 0) return null;

            // 2.获取组合促销组
            GetTaoCanDic();
            // 2.1
            if (TaocanDic.Count == 0) return null;

            // 3.1.初始化矩阵
            var fangA = InitFangAn();
            // Row 0 is the greedy fill starting at the first voucher; an empty TaocanDic
            // (candidate vouchers exist but none is fully satisfied) has already returned null.
            // GetCalcuFangAn derives each later row from the last one, GetFangAnPrice prices them
            // all, and the first dictionary entry holding the minimum price goes to GetLastResult.
            FangAnMetrix.Add(fangA);
            
            // 3.2.克隆商品请求列表
            var noPromotionReq = CloneNoFreshMerchandiseListReq();

            // 3，3填充商品明细的商品数量到相应的套餐
            GetItemDetail(fangA, noPromotionReq, 0);

            // 3.4递归计算方案(套餐数量递增 商品每套请求数量递减)
            GetCalcuFangAn(1);

            // 4.1获取方案价格 存至字典 key方案号 value方案价格
            var fangAnPriceDic = GetFangAnPrice();
            // 4.2筛出最低价格的方案
            var targetFangAn = (from r in fangAnPriceDic where r.Value == (from s in fangAnPriceDic select s.Value).Min() select r).First();

            // 5诸窭方案返回客户端
            return GetLastResult(targetFangAn);
        }

        /// <summary>
        /// 获取套餐字典
        /// </summary>
        private void GetTaoCanDic()
        {
            // Rule rows that survived the full-match filter are grouped by voucher, and each
            // voucher becomes one TaocanDic entry. The entry lists every required item with its
            // buy quantity and its voucher unit price.
            var taocanDic = new Dictionary<string, List<Goods>>();

            foreach (var item in GetRealMatchAndGoodPromotionList().GroupBy(r => r.voucher_no).Select(s => new
            {
                VoucherNo = s.Key,
                RealMatchedFromDBPromotionList = s
            }))
            {
                var itemDetail = new List<Goods>();

                foreach (var detail in item.RealMatchedFromDBPromotionList)
                {
                    // buy_qty goes through Convert.ToInt32, which rounds a fractional decimal to
                    // the nearest integer with halves to even, so 2.5 becomes 2.
                    itemDetail.Add(new Goods
                    {
                        BuyCount = Convert.ToInt32(detail.buy_qty),
                        InnerNewPrice = detail.new_saleprice,
                        ItemSubNo = detail.item_subno
                    });
                }

                // Keys come from GroupBy and are distinct; this insertion order fixes the column
                // order of every FangAnMetrix row.
                taocanDic.Add(item.VoucherNo, itemDetail);
                itemDetail = null;
            }

            // The whole dictionary is replaced, so an earlier TaocanDic is discarded rather than
            // merged.
            TaocanDic = taocanDic;
        }

        /// <summary>
        /// 初始化请求商品
        /// </summary>
        /// <param name="reqSource">请求商品列表</param>
        private void InitReqParm(List<CombinationReq> reqSource)
        {
            // Each request lands in exactly one of FreshMerchandiseListReq,
            // NoFreshMerchandiseListReq or ErrorItemList. Unexpected exceptions are the exception
            // to this: they abort the whole call after logging.
            foreach (var item in reqSource)
            {
                try
                {
                    var isFreshMerchandise = new FreshMerchandise().IsFreshMerchandise(item.itemsubno, item.branchno);
                    if (!isFreshMerchandise)
                    {
                        // 拆分请求列表 不存在促销
                        // 非生鲜商品一个请求对应一条促销请求
                        if (item.count <= 0m)
                        {
                            // A non-fresh item with zero or negative count is reported instead of
                            // priced; fresh items skip this check.
                            ErrorItemList.Add(new ErrorItem { ItemSubNo = item.itemsubno, Msg = "普通商品数量不能为空" });
                        }
                        else
                        {
                            // Stored by reference, so SetTheOriginalPriceOfTheRequestedCommodity
                            // later rewrites itemsubno, innerprice and itemstatus on the caller's
                            // request objects.
                            NoFreshMerchandiseListReq.Add(item);
                        }
                    }
                    else
                    {
                        FreshMerchandiseListReq.Add(item);
                    }
                }
                catch (CommodityPriceException ex)
                {
                    SysLogHelper.Error(_sysLogChannel, "PDA:InitReqParm", ex.Message + ex.StackTrace, "");
                    // A CommodityPriceException from the fresh check marks only this item as not
                    // sellable, and the loop moves on.
                    ErrorItemList.Add(new ErrorItem { ItemSubNo = item.itemsubno, Msg = "该商品不允许前台销售" });
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, "PDA:InitReqParm", ex.Message + ex.StackTrace, "");
                    // Any other failure is logged and rethrown, so GetPrice fails for the whole
                    // request.
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 获取最终促销方案 (套餐)
        /// </summary>
        /// <param name="targetFangAn">目标方案</param>
        private PromotionResp GetLastResult(KeyValuePair<string, decimal> targetFangAn)
        {
            PromotionResp returnValue = new PromotionResp { ItemList = new List<SingleProductResp>(), ErrorItemList = new List<ErrorItem>() };

            #region 计算非生鲜套餐方案信息+非生鲜商品满足套餐的商品改变剩余商品和总价格

            // Rebuilt from the current non-fresh list with remaincount equal to count, so the
            // subtractions below start from the full requested quantities.
            this.NoFreshMerchandiseNotIncludedInThePackageListReq = GetNoFreshMerchandiseNotIncludedInThePackageListReq();

            // The chosen key is the comma-joined FangAnMetrix row, such as "2,0,1". Position i
            // holds how many times the i-th TaocanDic voucher is applied, and zero positions are
            // skipped.
            var noFreshCount = targetFangAn.Key.Split(',');
            for (int i = 0; i < noFreshCount.Count(); i++)
            {
                if (Convert.ToInt32(noFreshCount[i]) > 0)
                {
                    PromotionTaoCanResp combPromoSingleResp = new PromotionTaoCanResp();
                    // ElementAt(i) walks the same unchanged dictionary whose Keys.ToList() order
                    // built the row, so index i names the same voucher.
                    combPromoSingleResp.VoucherNo = TaocanDic.ElementAt(i).Key;
                    combPromoSingleResp.Count = Convert.ToInt32(noFreshCount[i]);

                    foreach (var item in TaocanDic.ElementAt(i).Value)
                    {
                        // Amt sums voucher unit price × buy quantity × applied count over the
                        // voucher's items. For X bought 2 at 5 and Y bought 1 at 8, applied 3
                        // times, this gives 2×5×3 + 1×8×3 = 54.
                        combPromoSingleResp.Amt += item.BuyCount * item.InnerNewPrice * combPromoSingleResp.Count;
                    }

                    List<PromotionTaoCanItem> taoCanItems = new List<PromotionTaoCanItem>();

                    foreach (var item in TaocanDic.ElementAt(i).Value)
                    {
                        // Bundled units leave remaincount so only leftovers reach general pricing.
                        // The chosen row was built by subtracting these same quantities from the
                        // same requested counts.
                        this.NoFreshMerchandiseNotIncludedInThePackageListReq.Where(r => r.itemsubno == item.ItemSubNo).FirstOrDefault().remaincount -= item.BuyCount * combPromoSingleResp.Count;

                        // Each detail line carries the total units of that item consumed by this
                        // voucher across all its applications.
                        taoCanItems.Add(new PromotionTaoCanItem { Count = (decimal)item.BuyCount * combPromoSingleResp.Count, ItemSubNo = item.ItemSubNo });
                    }


                    combPromoSingleResp.DetailList = taoCanItems;
                    returnValue.TaoCanDetailList.Add(combPromoSingleResp);

                    // Only voucher amounts are accumulated here; leftovers and fresh items are
                    // handed to the helpers below together with this response.
                    returnValue.TotalAmt += combPromoSingleResp.Amt;
                }
            }
            #endregion

            #region 计算源总价

            // 非生鲜商品
            CalcNoPromotonGeneralPrice(returnValue);

            // 生鲜商品
            CalcFreshPrice(returnValue);

            #endregion

            #region 计算原商品总价

            // SourceTotalAmt is the pre-promotion total and does not depend on which row was
            // chosen.
            CalcSourceAmt(returnValue);

            #endregion

            return returnValue;
        }

        /// <summary>
        /// 计算原商品总价
        /// </summary>
        private void CalcSourceAmt(PromotionResp result)
        {
            // 非生鲜商品
            var noFreshCloneMerchandisePriceListReq = CloneNoFreshMerchandiseListReq();
            // Non-fresh items count at the original innerprice filled in during rule matching,
            // times the full requested count.
            decimal amt = 0;
            foreach (var item in noFreshCloneMerchandisePriceListReq)
            {
                amt += item.innerprice * item.Count;
            }

            // 生鲜商品
            if (FreshMerchandiseListReq.Count>0)
            {
                var freshListReq = CloneFreshMerchandiseListReq();
                // Fresh prices are looked up only on this clone, so FreshMerchandiseListReq keeps
                // its requested counts. The clone's Count is replaced by the merchandise's ResQty
                // before multiplying.
                SetTheOriginalPriceOfTheRequestedFreshCommodity(freshListReq);
                foreach (var item in freshListReq)
                {
                    amt += item.innerprice * item.Count;
                }
            }

            result.SourceTotalAmt = amt;
        }

        /// <summary>
        /// 计算非套餐
        /// </summary>
        /// <param name="result"></param>
        private void CalcNoPromotonGeneralPrice(PromotionResp result)
        {
            // Only items with units left after the chosen vouchers are passed on, each copy
            // carrying both the original count and the remaining count.
            if (NoFreshMerchandiseNotIncludedInThePackageListReq.Count > 0)
            {
                List<CombinationReq4> r = new List<CombinationReq4>();
                foreach (var item in NoFreshMerchandiseNotIncludedInThePackageListReq)
                {
                    if (item.remaincount > 0)
                    {
                        r.Add(new CombinationReq4
                        {
                            branchno = item.branchno,
                            itemsubno = item.itemsubno,
                            vipno = item.vipno,
                            count = item.count,
                            remaincount = item.remaincount
                        });
                    }
                }
                GeneralCombFangAnHelper.GetGeneralItemFangAn(_sysLogChannel, r, result);
            }
        }

        /// <summary>
        /// 生鲜方案
        /// </summary>
        /// <param name="result"></param>
        private void CalcFreshPrice(PromotionResp result)
        {
            // Fresh items never join combination vouchers; their original request objects are
            // priced entirely by FreshFangAnHelper.
            if (this.FreshMerchandiseListReq.Count > 0)
            {
                FreshFangAnHelper.Create(_sysLogChannel).GetPromotionFangAn(this.FreshMerchandiseListReq, result);
            }
        }

        /// <summary>
        /// 获取真正匹配促销活动的列表
        /// </summary>
        /// <returns></returns>
        private List<PosTspecPriceNew> GetRealMatchAndGoodPromotionList()
        {
            // 1.为商品补充原始价格
            SetTheOriginalPriceOfTheRequestedCommodity(NoFreshMerchandiseListReq);

            // 2.获取相应的促销活动列表
            var tempPromotionList = GetAllTheMatchingAndMismatchingPromotionalRulesForGoods(NoFreshMerchandiseListReq);

            // 3获取所有匹配的规则
            StringBuilder sbwhere = new StringBuilder("and (");
            // At least one voucher exists here, because the previous call throws on an empty rule
            // list, so the clause never ends as an empty "and ()".
            List<string> voucherNo = tempPromotionList.Select(r => r.voucher_no).Distinct().ToList();
            int voucherNoCount = voucherNo.Count();
            for (int i = 0; i < voucherNoCount; i++)
            {
                // Each voucher number is quoted with EscapeSqlValue and the terms are ORed, giving
                // a clause such as and (voucher_no='a' or voucher_no='b').
                sbwhere.Append("voucher_no='" + EscapeSqlValue(voucherNo[i]) + "'");
                if (i != voucherNoCount - 1)
                {
                    sbwhere.Append(" or ");
                }
            }

            sbwhere.Append(")");

            // All rule rows of the candidate vouchers are left-joined on voucher and gn against
            // the rows the request satisfied. A row with nonzero buy_qty and no partner means the
            // voucher needs an item that was not requested or not in enough quantity, so its
            // voucher number is collected. GetList runs once while the query is built, but the
            // join is deferred and re-enumerated on each Contains below.
            var realMatchFromDBPromotionList = (from su in _saleOrderDI.GetList(sbwhere.ToString(), this.PromotionType).Select(r => new { voucher_no = r.voucher_no, gn = r.gn, buy_qty = r.buy_qty }).Distinct()
                                                join tt in tempPromotionList
                                                on new { su.voucher_no,su.gn } equals new { tt.voucher_no,tt.gn } into temp
                                                from m in temp.DefaultIfEmpty()
                                                where su.buy_qty!=0m
                                                select new { tno = m != null ? m.voucher_no : "", vno = su.voucher_no, tgn = m != null ? m.gn : 0, v = su, tt = m }).Where(r => r.tno == "").Select(r => r.vno);

            List<PosTspecPriceNew> realPromotionList = new List<PosTspecPriceNew>();

            foreach (var item in tempPromotionList)
            {
                // A candidate row is kept only when its voucher has no unmatched row, so a voucher
                // is either kept with all its rows or dropped entirely.
                if (!realMatchFromDBPromotionList.Contains(item.voucher_no))
                {
                    realPromotionList.Add(item);
                }
            }

            return realPromotionList;
        }

        /// <summary>
        /// 获取商品的匹配和不匹配的促销规则
        /// </summary>
        /// <param name="req">请求商品</param>
        /// <returns></returns>
        private List<PosTspecPriceNew> GetAllTheMatchingAndMismatchingPromotionalRulesForGoods(List<CombinationReq> req)
        {
            // Builds one OR term per priced item: its code plus buy_qty <= requested count. This
            // way, rule rows demanding more units than requested are not returned.
            StringBuilder wheresql = new StringBuilder("and (");
            StringBuilder sb1 = new StringBuilder();
            // itemstatus is set true only by SetTheOriginalPriceOfTheRequestedCommodity, so items
            // whose price lookup failed add no term.
            var reqList = req.Where(r => r.itemstatus == true)?.ToList();
            if (reqList != null && reqList.Count > 0)
            {
                for (int i = 0; i < reqList.Count(); i++)
                {
                    sb1.Append("(item_subno='" + EscapeSqlValue(reqList[i].itemsubno) + "' and buy_qty<=" + reqList[i].count + ")");
                    if (i != reqList.Count() - 1) sb1.Append(" or ");
                }
            }

            // Neither this exception nor the empty-result one below is caught in this file, so
            // both propagate out of GetPrice.
            if (sb1.Length == 0) throw new RequestCommodityBarCodeDoesNotExistCorrespondingCommoditiesException("请求商品条码不存在对应商品");
            wheresql.Append(sb1);
            wheresql.Append(")");

            var tempList = this._saleOrderDI.GetList(wheresql.ToString(), this.PromotionType);

            if (tempList == null || tempList.Count == 0)
                throw new ThereAreNoMatchingPromotionalRulesForAllGoodsException("所有商品没有匹配的促销规则");

            return tempList;
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote, so a'b becomes a''b; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }


        /// <summary>
        /// 为请求的商品补充原始价格
        /// </summary>
        /// <param name="req">商品及购买次数</param>
        private void SetTheOriginalPriceOfTheRequestedCommodity(List<CombinationReq> req)
        {
            // Each item is resolved through AbsMerchandise.Create. Its code becomes the resolved
            // ItemSubNo, innerprice becomes SourcePrice, and itemstatus true admits it to the rule
            // query.
            for (int i = 0; i < req.Count; i++)
            {
                AbsMerchandise merchandiseObj = null;
                try
                {
                    merchandiseObj = AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem { BranchNo = req[i].branchno, ItemSubNo = req[i].itemsubno, VipNo = req[i].vipno, Count = req[i].count });
                    // Resmodel中商品代码、makettag标记、价格 (此处价格为商品原始价格)
                    req[i].itemsubno = merchandiseObj.ItemSubNo;
                    req[i].innerprice = merchandiseObj.SourcePrice;
                    req[i].itemstatus = true;
                }
                catch (Exception ex)
                {
                    // A failed lookup is only logged; the item keeps its earlier fields and stays
                    // in NoFreshMerchandiseListReq for plan building.
                    SysLogHelper.Error(_sysLogChannel, "PDA:SetTheOriginalPriceOfTheRequestedCommodity:", ex.Message + ex.StackTrace, "");
                }
            }
        }

        /// <summary>
        /// 为生鲜请求的商品补充原始价格
        /// </summary>
        /// <param name="req">商品及购买次数</param>
        private void SetTheOriginalPriceOfTheRequestedFreshCommodity(List<CombinationReq3> req)
        {
            for (int i = 0; i < req.Count; i++)
            {
                FreshMerchandise fm = null;
                try
                {
                    // The as-cast yields null for a merchandise that is not a FreshMerchandise,
                    // and the clone is then left unchanged.
                    fm = AbsMerchandise.Create(_sysLogChannel,
                        new BasePromotionReqItem { BranchNo = req[i].BranchNo, ItemSubNo = req[i].ItemSubNo, VipNo = req[i].VipNo }) as
                        FreshMerchandise;

                    if (fm != null)
                    {
                        // Resmodel中商品代码、makettag标记、价格 (此处价格为商品原始价格)
                        req[i].ItemSubNo = fm.ItemSubNo;
                        // Count is overwritten with ResQty, so the original total uses the
                        // merchandise-derived quantity rather than the requested one.
                        req[i].innerprice = fm.SourcePrice;
                        //替换请求的数量
                        req[i].Count = fm.ResQty;
                    }
                }
                catch (Exception ex)
                {
                    SysLogHelper.Error(_sysLogChannel, "PDA:SetTheOriginalPriceOfTheRequestedFreshCommodity:", ex.Message + ex.StackTrace, "");
                    // 跳过异常商品
                }
            }
        }

        /// <summary>
        /// 获取方案价格
        /// </summary>
        private Dictionary<string, decimal> GetFangAnPrice()
        {
            // Prices every FangAnMetrix row on a fresh clone: voucher units cost InnerNewPrice ×
            // BuyCount × the row's count, and each leftover unit costs its original innerprice.
            // With stock X=5 at 4 and Y=2 at 10, and a voucher of X×2 at 3 plus Y×1 at 7, row [2]
            // costs 12+14+4=30, [1] costs 13+12+10=35 and [0] costs 40, so [2] wins.
            Dictionary<string, decimal> fangAnPriceDic = new Dictionary<string, decimal>();
            for (int i = 0; i < this.FangAnMetrix.Count; i++)
            {
                var reqObjCopy2 = this.CloneNoFreshMerchandiseListReq();
                //方案金额
                decimal fangAnPrice = 0;

                // Column j of each row belongs to the j-th key in this list, the same order used
                // when the rows were filled.
                var taocanKey = TaocanDic.Keys.ToList();
                //3.4.1原请求商品数量减去 方案中每一项的数量 之后 剩余商品调用原价引擎计算下来的价格
                for (int j = 0; j < TaocanDic.Count; j++)
                {
                    foreach (var goodItem in TaocanDic[taocanKey[j]])
                    {
                        // 找出内存中请求商品的当前项
                        var reqGoodItem = reqObjCopy2.Where(r => r.ItemSubNo == goodItem.ItemSubNo).FirstOrDefault();

                        // 1.计算组合促销组方案相加之和
                        fangAnPrice +=
                            goodItem.InnerNewPrice * decimal.Parse(goodItem.BuyCount.ToString()) *
                            decimal.Parse(this.FangAnMetrix[i][j].ToString());

                        // 2.计算剩余可以通过原价计算的商品数量
                        reqGoodItem.Count -= goodItem.BuyCount * this.FangAnMetrix[i][j];
                    }
                }

                //4当调用原价引擎时 原请求数量不再为0
                foreach (var item in reqObjCopy2)
                {
                    // Counts do not go negative because every row was built by these same
                    // subtractions; zero leftovers add nothing.
                    if (item.Count != 0)
                    {
                        fangAnPrice += item.innerprice * decimal.Parse(item.Count.ToString());
                    }
                }

                // Keys are unique: each new row is lexicographically smaller than the one before
                // it, so Add never meets a duplicate.
                fangAnPriceDic.Add(string.Join(",", FangAnMetrix[i]), fangAnPrice);
            }

            return fangAnPriceDic;
        }

        /// <summary>
        /// 获取方案信息 (递归)
        /// </summary>
        /// <param name="fangAnIndex">当前方案下标</param>
        private void GetCalcuFangAn(int fangAnIndex)
        {
            // Rows are enumerated in decreasing lexicographic order. The rightmost nonzero column
            // of the last row is lowered by one, everything after it stays zero, and the later
            // columns are greedily refilled from the stock left by the kept prefix.
            var taocanKey = TaocanDic.Keys.ToList();

            // Recursion ends once the last row is all zeros, which a strictly decreasing sequence
            // of nonnegative rows must reach. Each row adds one level of recursion.
            var taocanNumberArr = FangAnMetrix.Last();
            // 3.4.3如果大于相加之和为0表示已经遍历完了
            if (taocanNumberArr.Sum() == 0) return;

            var tempTaocanNumberArr = InitFangAn();
            FangAnMetrix.Add(tempTaocanNumberArr);

            var tempTaocanCount = taocanKey.Count;
            var lastNumberArr = FangAnMetrix.Last();
            //存取最后一个数组每个item数值
            var fangAnMetrixLastItemCopy = FangAnMetrix.Count - 2;
            //当前位置 从此位置开始遍历商品详细信息, 即更改 请求商品个数
            int tempIndex = 0;
            for (int i = 0; i < tempTaocanCount; i++)
            {
                // The new row starts as a copy of the previous one, whose position is
                // fangAnMetrixLastItemCopy.
                lastNumberArr[i] = FangAnMetrix[fangAnMetrixLastItemCopy][i];
            }
            // Columns after the rightmost positive one are already zero, so lowering it gives the
            // next smaller prefix. For example, [2,1] becomes [2,0], and [2,0] becomes [1,0]
            // before refilling column 1.
            for (int i = tempTaocanCount - 1; i >= 0; i--)
            {
                if (lastNumberArr[i] > 0)
                {
                    lastNumberArr[i]--;
                    // Refilling starts right after the lowered column, so the prefix up to and
                    // including it stays fixed.
                    tempIndex = i + 1;
                    break;
                }
            }

            var reqObjCopy2 = this.CloneNoFreshMerchandiseListReq();

            // fangAnIndex equals the new row's position, so Reduce removes the units used by its
            // kept prefix from full requested counts before the refill.
            Reduce(TaocanDic, FangAnMetrix[fangAnIndex], reqObjCopy2);

            // The refilled values are written into tempTaocanNumberArr, which is the row just
            // added to FangAnMetrix.
            GetItemDetail(tempTaocanNumberArr, reqObjCopy2, tempIndex);

            tempTaocanNumberArr = null;
            reqObjCopy2 = null;

            fangAnIndex++;

            //3.4.2递归 重复调用自身 然后重复 3.1-3.3 直到遍历完
            GetCalcuFangAn(fangAnIndex);
        }

        /// <summary>
        /// 商品数量相减
        /// </summary>
        /// <param name="taocan">套餐</param>
        /// <param name="goodTaoCanItem1">方案明细数组</param>
        /// <param name="reqObjCopy2">商品请求副本</param>
        private void Reduce(Dictionary<string, List<Goods>> taocan, List<int> goodTaoCanItem1, List<CombinationReq2> reqObjCopy2)
        {
            // For every column with a nonzero count, BuyCount × that count is subtracted from the
            // matching clone for each item of that column's voucher. The j == i scan only finds
            // the i-th key.
            for (int i = 0; i < goodTaoCanItem1.Count; i++)
            {
                if (goodTaoCanItem1[i] != 0)
                {
                    var tempKey = taocan.Keys.ToList();
                    for (int j = 0; j < taocan.Count; j++)
                    {
                        if (j == i)
                        {
                            foreach (var item1 in taocan[tempKey[j]])
                            {
                                reqObjCopy2.Where(r => r.ItemSubNo == item1.ItemSubNo).FirstOrDefault().Count -= item1.BuyCount * goodTaoCanItem1[i];
                            }
                        }
                    }
                }
            }
        }

        #region 套餐填充

        /// <summary>
        /// 初始化方案
        /// </summary>
        private List<int> InitFangAn()
        {
            // One zero per TaocanDic entry, in the dictionary's order, so each row has exactly one
            // column per voucher.
            List<int> taoCanItem = new List<int>();

            foreach (var item in TaocanDic)
            {
                taoCanItem.Add(0);
            }

            return taoCanItem;
        }

        /// <summary>
        /// 克隆非生鲜商品商品请求列表
        /// </summary>
        private List<CombinationReq2> CloneNoFreshMerchandiseListReq()
        {
            // 非生鲜商品 = 请求商品(生鲜 = 1)
            List<CombinationReq2> reqObjCopy = new List<CombinationReq2>();
            foreach (var item in this.NoFreshMerchandiseListReq)
            {
                // Copying into CombinationReq2 lets plan building decrement Count without touching
                // NoFreshMerchandiseListReq; canreduce starts false.
                reqObjCopy.Add(new CombinationReq2 { BranchNo = item.branchno, VipNo = item.vipno, Count = item.count, ItemSubNo = item.itemsubno, innerprice=item.innerprice, canreduce=false});
            }
            return reqObjCopy;
        }

        /// <summary>
        /// 克隆生鲜商品商品请求列表
        /// </summary>
        private List<CombinationReq3> CloneFreshMerchandiseListReq()
        {
            List<CombinationReq3> reqObjCopy = new List<CombinationReq3>();
            foreach (var item in this.FreshMerchandiseListReq)
            {
                reqObjCopy.Add(new CombinationReq3 { BranchNo = item.branchno, VipNo = item.vipno, Count = item.count, ItemSubNo = item.itemsubno, innerprice = item.innerprice, canreduce = false });
            }
            return reqObjCopy;
        }


        /// <summary>
        /// 获取非生鲜商品商品请求列表
        /// </summary>
        public List<CombinationReq4> GetNoFreshMerchandiseNotIncludedInThePackageListReq()
        {
            // 非生鲜商品 = 请求商品(生鲜 = 1)
            List<CombinationReq4> reqObjCopy = new List<CombinationReq4>();

            foreach (var item in this.NoFreshMerchandiseListReq)
            {
                // Items with zero or negative count are skipped, though InitReqParm already kept
                // them out of this list.
                if (item.count > 0)
                {
                    reqObjCopy.Add(new CombinationReq4
                    {
                        branchno = item.branchno,
                        count = item.count,
                        innerprice = item.innerprice,
                        itemsubno = item.itemsubno,
                        vipno = item.vipno,
                        remaincount = item.count

                    });
                }
            }
            return reqObjCopy;
        }

        /// <summary>
        /// 填充商品明细
        /// </summary>
        /// <param name="goodTaoCanItem1">方案</param>
        /// <param name="reqObjCopy1">商品副本</param>
        /// <param name="index">开始循环的位置</param>
        private int GetItemDetail(List<int> goodTaoCanItem1, List<CombinationReq2> reqObjCopy1, int index)
        {
            // Greedy fill: each column from index on applies its voucher repeatedly while every
            // item still has at least its BuyCount left. Each application subtracts the quantities
            // and increments the column. For X×2, Y×1 with stock X=5, Y=2, the passes leave (3,1)
            // then (1,0), and the third pass fails, so the column becomes 2.
            var tempKey = TaocanDic.Keys.ToList();


            for (int j = 0; j < TaocanDic.Count; j++)
            {
                if (j >= index)
                {
                    while (true)
                    {
                        #region 标记可减少组合
                        // Flags are reset each pass so only items that can cover this voucher
                        // right now count in the comparison below.
                        reqObjCopy1.ForEach(r => r.canreduce = false);
                        foreach (var goodItem in TaocanDic[tempKey[j]])
                        {
                            //判断单品数量是否大于组合商品项需要的数量
                            var req = reqObjCopy1.Where(r => r.ItemSubNo == goodItem.ItemSubNo).FirstOrDefault();

                            if (req.Count - goodItem.BuyCount >= 0)
                            {
                                req.canreduce = true;
                            }
                        }
                        #endregion

                        #region  张3 张4 A类
                        //符合减少组合的商品数等于组合中商品数量
                        if (reqObjCopy1.Where(r => r.canreduce).Count() == TaocanDic[tempKey[j]].Count)
                        {
                            // Every item of the voucher is covered, so one more application is
                            // taken.
                            foreach (var goodItem in TaocanDic[tempKey[j]])
                            {
                                //item1商品池中原有数量减去原购买件数循环
                                var req = reqObjCopy1.Where(r => r.ItemSubNo == goodItem.ItemSubNo).FirstOrDefault();

                                req.Count -= goodItem.BuyCount;

                                req.canreduce = false;
                            }
                        }
                        else
                        {
                            // One short item stops this voucher, but later columns are still
                            // filled from whatever remains.
                            break;
                        }
                        #endregion

                        goodTaoCanItem1[j]++;
                    }
                }
            }

            // The start index is returned unchanged; the filled row and clone are the real
            // outputs.
            return index;
        }

        #endregion

        #region 处理普通商品
        public void GetGeneralItemFangAn(List<CombinationReq4> req, PromotionResp singleProductPromotionFangAn)
        {
            // Requests are merged through CombinationReqHelper, and each merged item is priced
            // into the given response, where a failure on one item does not stop the others.
            var goodsList = CombinationReqHelper.GetGeneratal2ReqList(_sysLogChannel, req);

            foreach (var item in goodsList)
            {
                GetFangAn(singleProductPromotionFangAn, item);
            }

        }

        /// <summary>
        /// 获取方案
        /// 7.编辑单品展示信息
        /// 8.编辑单品促销方案信息
        /// 9.计算最终促销方案的价格
        /// </summary>
        public void GetFangAn(PromotionResp singleProductPromotionFangAn, CombinationReq4 item)
        {
            try
            {
                var spr = GetProductResp(item);
                singleProductPromotionFangAn.ItemList.Add(spr);
                // The item's total is added to the response only after its response was built
                // without error.
                singleProductPromotionFangAn.TotalAmt += spr.TotalAmt;
            }
            catch (CommodityPriceException ex)
            {
                // A price exception becomes an ErrorItem carrying the exception's own item code
                // and message.
                ErrorItem errorItem = new ErrorItem();
                errorItem.ItemSubNo = ex.ItemSubNo;
                errorItem.Msg = ex.Msg;
                singleProductPromotionFangAn.ErrorItemList.Add(errorItem);

                SysLogHelper.Error(_sysLogChannel, "PDA:GeneralCombFangAnHelper.GetFangAn:", ex.Message, "");
            }
            // 继续循环
            catch (Exception exx)
            {
                // Other exceptions are only logged, so the item appears in neither ItemList nor
                // ErrorItemList.
                SysLogHelper.Error(_sysLogChannel, "PDA:GeneralCombFangAnHelper.GetFangAn:", exx.Message, "");
            }
        }


        public SingleProductResp GetProductResp(CombinationReq4 item)
        {
            return PromotionEntry.GetSingleGeneralCombProductResp
                (_sysLogChannel, item);
        }

        #endregion

        #region 处理生鲜商品
        /// <summary>
        /// 获取生鲜商品请求参数
        /// </summary>
        /// <param name="reqSource">请求商品</param>
        /// <returns></returns>
        public Dictionary<string, List<CombinationFreshReq>> GetFreshReqList(List<CombinationReq> reqSource)
        {
            // Fresh items are kept unless they are type 18 with IsNotToGetPCPrice;
            // GetFresh18PCNReqList selects exactly those excluded ones.
            List<CombinationFreshReq> reqList = new List<CombinationFreshReq>();

            foreach (var item in reqSource)
            {
                if (FreshMerchandise.Create(_sysLogChannel).IsFreshMerchandise(item.itemsubno, item.branchno))
                {
                    FreshMerchandise fm = (FreshMerchandise)AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem { ItemSubNo = item.itemsubno, BranchNo = item.branchno, VipNo = item.vipno });
                    //非18 或者 18类型的要取PC单价的
                    if (!(fm is FreshMerchandise18) || !(fm as FreshMerchandise18).IsNotToGetPCPrice)
                    {
                        // Type 5 keeps the requested count as realcount, while other types use the
                        // merchandise's ResQty.
                        if (fm is FreshMerchandise5)
                        {
                            CombinationFreshReq req = new CombinationFreshReq
                            {
                                branchno = fm.BranchNo,
                                count = fm.Count,
                                isfresh = true,
                                itemsubno = fm.ItemSubNo,
                                realcount = item.count,
                                realItemsubno = fm.Input,
                                vipno = fm.VipNo,
                                innerprice = fm.ResPrice
                            };
                            reqList.Add(req);
                        }
                        else
                        {
                            CombinationFreshReq req = new CombinationFreshReq
                            {
                                branchno = fm.BranchNo,
                                count = fm.Count,
                                isfresh = true,
                                itemsubno = fm.ItemSubNo,
                                realcount = fm.ResQty,
                                realItemsubno = fm.Input,
                                vipno = fm.VipNo,
                                innerprice = fm.ResPrice
                            };
                            reqList.Add(req);
                        }
                    }
                }
            }

            // Groups by realItemsubno, taken from the merchandise's Input. The first occurrence
            // adds a key holding every request with that value, and later ones are skipped, so
            // each request appears once.
            var dic = new Dictionary<string, List<CombinationFreshReq>>();

            foreach (var item in reqList)
            {
                if (!dic.Keys.Contains(item.realItemsubno))
                {
                    dic.Add(
                    item.realItemsubno,
                    reqList.Where(r => r.realItemsubno == item.realItemsubno).ToList());
                }
            }

            return dic;
        }

        /// <summary>
        /// 获取非生鲜商品请求列表 (相同商品合并数量)
        /// </summary>
        /// <param name="reqSource">请求商品</param>
        /// <returns>非生鲜商品列表</returns>
        public List<CombinationReq> GetGeneratalReqList(List<CombinationReq> reqSource)
        {
            // Non-fresh requests with the same itemsubno are merged into the first one by adding
            // counts, so counts 2 and 3 become one entry of 5. The list holds the caller's
            // objects, so the merged count is written onto that first caller object.
            List<CombinationReq> generalList = new List<CombinationReq>();

            foreach (var item in reqSource)
            {
                bool isFresh = FreshMerchandise.Create(_sysLogChannel).IsFreshMerchandise(item.itemsubno, item.branchno);

                if (!isFresh)
                {
                    if (generalList.Count() > 0 && generalList.Exists(r => r.itemsubno == item.itemsubno))
                    {
                        generalList.Where(r => r.itemsubno == item.itemsubno).FirstOrDefault().count += item.count;
                    }
                    else
                    {
                        generalList.Add(item);
                    }
                }
            }

            return generalList;
        }

        /// <summary>
        /// 获取非生鲜商品请求列表 (相同商品合并数量)
        /// </summary>
        /// <param name="reqSource">请求商品</param>
        /// <returns>非生鲜商品列表</returns>
        public List<CombinationReq4> GetGeneratal2ReqList(List<CombinationReq4> reqSource)
        {
            // Same merge as GetGeneratalReqList for CombinationReq4; only count is summed, and
            // remaincount keeps the first object's value.
            List<CombinationReq4> generalList = new List<CombinationReq4>();

            foreach (var item in reqSource)
            {
                bool isFresh = FreshMerchandise.Create(_sysLogChannel).IsFreshMerchandise(item.itemsubno, item.branchno);

                if (!isFresh)
                {
                    if (generalList.Count() > 0 && generalList.Exists(r => r.itemsubno == item.itemsubno))
                    {
                        generalList.Where(r => r.itemsubno == item.itemsubno).FirstOrDefault().count += item.count;
                    }
                    else
                    {
                        generalList.Add(item);
                    }
                }
            }

            return generalList;
        }

        /// <summary>
        /// 获取18 并且 不获取PC价格的商品
        /// 过滤出按照PC单价享受18单品优惠的商品
        /// </summary>
        /// <param name="reqSource">请求商品</param>
        /// <returns>18并且PC的商品</returns>
        public List<CombinationReq> GetFresh18PCNReqList(List<CombinationReq> reqSource)
        {
            // Keeps only fresh type 18 items with IsNotToGetPCPrice, merging them by itemsubno
            // like the non-fresh lists.
            List<CombinationReq> generalList = new List<CombinationReq>();

            foreach (var item in reqSource)
            {
                bool isFresh = FreshMerchandise.Create(_sysLogChannel).IsFreshMerchandise(item.itemsubno, item.branchno);

                if (isFresh)
                {
                    // The as-cast with its null check skips any item whose merchandise is not a
                    // FreshMerchandise.
                    FreshMerchandise fm = AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem { BranchNo = item.branchno, ItemSubNo = item.itemsubno, VipNo = item.vipno }) as FreshMerchandise;
                    if (fm != null && fm is FreshMerchandise18 && (fm as FreshMerchandise18).IsNotToGetPCPrice)
                    {
                        if (generalList.Count() > 0 && generalList.Exists(r => r.itemsubno == item.itemsubno))
                        {
                            generalList.Where(r => r.itemsubno == item.itemsubno).FirstOrDefault().count += item.count;
                        }
                        else
                        {
                            generalList.Add(item);
                        }
                    }
                }
            }

            return generalList;
        }

        #endregion

        #endregion
    }
}
