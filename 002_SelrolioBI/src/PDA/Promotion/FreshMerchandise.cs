/*
 * Models fresh merchandise: item codes are parsed for a configured prefix, and scale amount and
 * shift-quantity precisions are read from system settings. Non-member special prices are
 * collected, and price comparison is routed to subclass strategies. The factory methods give each
 * instance its log channel and SaleOrderDI before use. FreshMerchandise5, 13 and 18 override parts
 * of the pricing. FreshMerchandise18PC chooses between keeping the price and applying a special
 * price, based on "pos_18sxprc_nochg".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    public class FreshMerchandise : MerchandiseBase
    {
        /// <summary>
        /// Builds an untyped instance with only its dependencies set; CombinationReqHelper uses it
        /// as a checker for IsFreshMerchandise.
        /// </summary>
        public static FreshMerchandise Create(SysLogChannel sysLogChannel)
        {
            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            FreshMerchandise result = new FreshMerchandise();
            result._sysLogChannel = sysLogChannel;
            result._saleOrderDI = saleOrderDI;
            return result;
        }


        /// <summary>
        /// 获取称精度
        /// </summary>
        public decimal PluFreshAmt { get; set; }

        /// <summary>
        /// 交接班精度
        /// </summary>
        public decimal PluFreshQty { get; set; }



        /// <summary>
        /// 更改后的数量，如果没有更改过就是原始值
        /// </summary>
        public decimal ResQty { get; set; }

        /// <summary>
        /// 更改后的金额，如果没有更改过就是原始值
        /// </summary>
        public decimal ResAmt { get; set; }

        /// <summary>
        /// 更改后的价格，如果没有更改过就是原始值
        /// </summary>
        public decimal ResPrice { get; set; }

        /// <summary>
        /// 更改后的品号，如果没有更改过就是原始值
        /// </summary>
        public string ResItem { get; set; }


        /// <summary>
        /// 根据传进来的品号计算特定条件下的FreshMerchandise的实体
        /// </summary>
        /// <param name="ItemSubNo"></param>
        /// <returns></returns>
        public static FreshMerchandise Create(SysLogChannel sysLogChannel, string ItemSubNo)
        {
            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            FreshMerchandise freshMer = null;

            // A 13-character code yields FreshMerchandise13 and any other length yields
            // FreshMerchandise18. A null code fails at the Length check.
            if (ItemSubNo.Length == 13)
            {
                freshMer = new FreshMerchandise13();
                freshMer.ItemSubNo = ItemSubNo;
            }
            else
            {
                freshMer = new FreshMerchandise18();
                freshMer.ItemSubNo = ItemSubNo;
            }

            freshMer._sysLogChannel = sysLogChannel;
            freshMer._saleOrderDI = saleOrderDI;
                
            return freshMer;
        }

        /// <summary>
        /// 比较与会员价，根据情况调整ItemPrice
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice()
        {

        }

        /// <summary>
        /// 11-17-12-18位品号转to-13多态方法
        /// </summary>
        public override void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
            // The virtual call reaches the 13 or 18 override, or the empty base for other kinds.
            // ResItem is then set to the final ItemSubNo.
            ComparePriceAndAssignLowestPriceToItemPrice();
            ResItem = ItemSubNo;
        }

        /// <summary>
        /// 扩展品号信息
        /// </summary>
        /// <param name="ItemSubNo"></param>
        public override void GetMerchandisExtendedInfo(string ItemSubNo)
        {
            // The base extended info is loaded first because the precision step reads SxType and
            // SxFlag from it.
            base.GetMerchandisExtendedInfo(ItemSubNo);
            GetAmtAndQtyPrecision();

        }

        /// <summary>
        /// 获取金额和数量精度
        /// </summary>
        public void GetAmtAndQtyPrecision()
        {
            // Throws unless SxType is set or SxFlag is "J". Precisions are read only after this
            // check passes.
            if (!SxType)
            {
                if (SxFlag != "J")
                {
                    throw new RegardlessOfWeightItemException(this.ItemSubNo);
                }
            }
            GetAmtPrecision();//称精度
            GetQtyPrecision();//交接班精度
        }

        /// <summary>
        /// 获取称重信息
        /// </summary>
        /// <param name="ItemSubNoStr"></param>
        public override void GetRealItemSubNo(string ItemSubNoStr)
        {
            // Does nothing unless the code starts with the configured fresh prefix and is 13 or 18
            // characters long.
            string pluFreshStr = _saleOrderDI.GetPosPluFreshno();
            string subStrTemp = "";
            try
            {
                // A code shorter than the prefix, or a null code, makes Substring throw. That case
                // is logged and the item is left unchanged.
                subStrTemp = ItemSubNoStr.Substring(0, pluFreshStr.Length);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:GetRealItemSubNo :", "ItemSubNoStr:" + ItemSubNoStr + ",Message:" + ex.Message + ex.StackTrace, "");
                return;
            }
            if (subStrTemp == pluFreshStr)
            {
                if (ItemSubNoStr.Length == 13 || ItemSubNoStr.Length == 18)
                {
                    if (!StringHelper.IsNumber(ItemSubNoStr))
                    {
                        throw new WrongFreshCodeException(ItemSubNoStr);
                    }
                    // Takes the characters after the prefix up to index 7. With a two-character
                    // prefix, Substring(2, 5) takes five characters. The result is used as the
                    // item lookup key and stored in Input.
                    ItemSubNoStr = ItemSubNoStr.Substring(pluFreshStr.Length, 7 - pluFreshStr.Length);
                    List<BIVItemSubnoResq> listVs = _saleOrderDI.GetVItemList(ItemSubNoStr);
                    // Zero matches and several matches are treated the same way; the lookup must
                    // name exactly one item.
                    if (listVs.Count != 1)
                    {
                        throw new ItemDoesNotExitException(ItemSubNoStr);
                    }
                    this.ItemId = listVs.FirstOrDefault().item_id;                   
                    this.UnitNo = listVs.FirstOrDefault().unit_no;
                    this.ItemName = listVs.FirstOrDefault().item_name;
                    this.ItemNo = listVs.FirstOrDefault().item_no;
                    this.Input = ItemSubNoStr;
                }
            }
        }
        /// <summary>
        /// 获取称精度
        /// </summary>
        private void GetAmtPrecision()
        {
            decimal result = default(decimal);
            // Setting "0" to "3" maps to 1, 10, 100 or 1000, and any other value maps to 100. For
            // example, "2" gives 100, so a scale amount of 1234 later reads as 12.34.
            switch (_saleOrderDI.GetSystSystem("pos_plu_freshamt"))
            {
                case "0":
                    result = 1;
                    break;
                case "1":
                    result = 10;
                    break;
                case "2":
                    result = 100;
                    break;
                case "3":
                    result = 1000;
                    break;
                default:
                    result = 100;
                    break;
            }
            this.PluFreshAmt = result;
        }

        /// <summary>
        /// 获取交接班精度
        /// </summary>
        public void GetQtyPrecision()
        {
            decimal result = default(decimal);
            
            // PluFreshQty is set only when SxFlag is "J"; for other flags it keeps whatever value
            // it already had.
            if (SxFlag == "J")
            {
                switch (_saleOrderDI.GetSystSystem("pos_plu_jjqtyrate"))
                {
                    case "0":
                        result = 1;
                        break;
                    case "1":
                        result = 10;
                        break;
                    case "2":
                        result = 100;
                        break;
                    case "3":
                        result = 1000;
                        break;
                    default:
                        result = 100;
                        break;
                }
                this.PluFreshQty = result;
            }
       
        }


        /// <summary>
        /// 非会员价
        /// </summary>
        public virtual void GetNoMemberSpecialPrice()
        {
            //1.pos_tspec_price_new ，当前价格<特价时间段 ，spec_flag='AA',
            PosTspecPriceNewList = new List<PosTspecPriceNew1>();
            // The list is rebuilt on every call and holds up to three entries in the order AA, BD,
            // DA. That order decides which entry FreshMerchandise13AmtQtyA picks when two prices
            // tie.
            PosTspecPriceNew1 posTspecPriceNewAA = _saleOrderDI.GetSpecPrice(this.BranchId, this.ItemSubNo1, this.ItemId, "AA");
            if (posTspecPriceNewAA != null)
                PosTspecPriceNewList.Add(posTspecPriceNewAA);
            //2.pos_tspec_price_new，当前时间>特价时间段，spec_flag='BD'
            PosTspecPriceNew1 posTspecPriceNewBD = _saleOrderDI.GetSingleDiscountPrice(this.BranchId, this.ItemSubNo1, this.ItemId, this.ItemPrice);
            // The discount lookup also receives the current ItemPrice, so ItemPrice must already
            // be set before this call.
            if (posTspecPriceNewBD != null)
                PosTspecPriceNewList.Add(posTspecPriceNewBD);
            //3. 不限时间变价，pos_tspec_price_new，spec_flag='DA'，
            PosTspecPriceNew1 posTspecPriceNewDA = _saleOrderDI.GetSingleSpecialPrice(this.BranchId, this.ItemSubNo1, this.ItemId);
            if (posTspecPriceNewDA != null)
                PosTspecPriceNewList.Add(posTspecPriceNewDA);
        }

        /// <summary>
        /// True when the factory returns a FreshMerchandise or any subclass. No member number is
        /// passed, so the check depends only on item and branch.
        /// </summary>
        public bool IsFreshMerchandise(string ItemSubNo, string BranchNo)
        {
            var obj = AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem()
            {
                ItemSubNo = ItemSubNo,
                BranchNo = BranchNo
            });

            if (obj is FreshMerchandise)
            {
                return true;
            }

            return false;
        }

        public bool IsFreshGeneralMerchandise(string ItemSubNo, string BranchNo)
        {
            var obj = AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem()
            {
                ItemSubNo = ItemSubNo,
                BranchNo = BranchNo
            });

            if (obj is FreshMerchandise)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Replaces the whole comparison step, so ResItem is not set for this kind.
    /// </summary>
    public class FreshMerchandise5 : FreshMerchandise
    {
        /// <summary>
        /// 比较与会员价，根据情况调整SpecificPrice
        /// </summary>
        public override void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
            FreshMerchandise5AmtQty.Create(_sysLogChannel).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }

        /// <summary>
        /// Keeps the given code as-is, skipping the prefix parsing that the base class does.
        /// </summary>
        public override void GetRealItemSubNo(string ItemSubNo)
        {
            this.ItemSubNo = ItemSubNo;
        }
    }

    /// <summary>
    /// 13
    /// </summary>
    public class FreshMerchandise13 : FreshMerchandise
    {
        /// <summary>
        /// 是否是A类型的
        /// </summary>
        public bool Is13A { get; set; }

        /// <summary>
        /// 被覆盖
        /// </summary>
        public override void ComparePriceAndAssignLowestPriceToItemPrice()
        {
            FreshMerchandise13AmtQty.Create(_sysLogChannel, ItemSubNo).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }
    }

    /// <summary>
    /// Skips loading promotion info entirely when "pos_18sxprc_nochg" is "1".
    /// FreshMerchandise18PC.Create uses the same setting to pick FreshMerchandise18PCN.
    /// </summary>
    public class FreshMerchandise18 : FreshMerchandise
    {
        /// <summary>
        /// 18N
        /// </summary>
        public bool IsNotToGetPCPrice { get; set; }

        public override void GetPromotionInfo(BasePromotionReqItem req)
        {
            //有18位参系统参数时，直接返回
            if (_saleOrderDI.GetSystSystem("pos_18sxprc_nochg") == "1")
                return;
            base.GetPromotionInfo(req);
        }

        public override void ComparePriceAndAssignLowestPriceToItemPrice()
        {
            FreshMerchandise18AmtQty.Create(_sysLogChannel, ItemSubNo).ComparePriceAndAssignLowestPriceToItemPrice(this);
        }
    }

    /// <summary>
    /// Strategy for pricing FreshMerchandise18. Create wires in the log channel and SaleOrderDI,
    /// which subclasses use.
    /// </summary>
    public abstract class FreshMerchandise18PC
    {
        protected SysLogChannel _sysLogChannel;
        protected SaleOrderDI _saleOrderDI;

        public abstract void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj);

        public static FreshMerchandise18PC Create(SysLogChannel sysLogChannel)
        {
            FreshMerchandise18PC result = null;

            var saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            if (saleOrderDI.GetSystSystem("pos_18sxprc_nochg") == "1")
            {
                result = new FreshMerchandise18PCN();
            }
            else
            {
                result = new FreshMerchandise18PCY();
            }

            result._sysLogChannel = sysLogChannel;
            result._saleOrderDI = saleOrderDI;

            return result;
        }
    }

    public class FreshMerchandise18PCN : FreshMerchandise18PC
    {
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            // The scanned price is kept as both ItemPrice and SourcePrice. It is discounted only
            // for a member-discount item (YhFlag "1") sold with SaleWay "0" and a VipDiscount
            // strictly between 0 and 1. For example, a price of 20 at 0.9 becomes 18, and an
            // amount of 36 becomes 32.4.
            obj.ItemPrice = obj.ResPrice;
            obj.SourcePrice = obj.ResPrice;
            if (obj.YhFlag == "1")
            {
                if (obj.SaleWay == "0")
                {
                    if (obj.VipDiscount > 0m && obj.VipDiscount < 1.0m)
                    {
                        obj.ResPrice = obj.ResPrice * obj.VipDiscount;
                        obj.ResAmt = obj.ResAmt * obj.VipDiscount;
                        obj.ItemPrice = obj.ResPrice;
                        obj.SourcePrice = obj.ResPrice;
                    }
                }
            }
        }
    }

    public class FreshMerchandise18PCY : FreshMerchandise18PC
    {
        /// <summary>
        /// Uses the special price only when it is positive and below ItemPrice. With ItemPrice 10,
        /// a special of 8 gives 8, while a special of 0 or 12 leaves 10. The result goes into both
        /// ResPrice and SpecPrice.
        /// </summary>
        public override void ComparePriceAndAssignLowestPriceToItemPrice(FreshMerchandise18 obj)
        {
            decimal itemPrice = obj.ItemPrice;
            if (obj.PosTspecPriceNew != null)
            {
                if (obj.PosTspecPriceNew.new_saleprice > 0m && obj.PosTspecPriceNew.new_saleprice < itemPrice)
                {
                    SetSpecialPrice(obj);
                    itemPrice = obj.SpecPrice;
                }
            }
            obj.ResPrice = itemPrice;
            obj.SpecPrice = itemPrice;
        }

        /// <summary>
        /// Unlike MerchandiseAmtQty's copy helper, this one also sets Count from onebuy_qty.
        /// PosTspecPriceNew must be non-null.
        /// </summary>
        public void SetSpecialPrice(FreshMerchandise18 obj)
        {
            obj.SpecFlagId = obj.PosTspecPriceNew.flow_id;
            obj.SpecFlag = obj.PosTspecPriceNew.spec_flag;
            obj.SpecPrice = obj.PosTspecPriceNew.new_saleprice;
            obj.FlowId = obj.PosTspecPriceNew.flow_id;
            obj.DeductRate = obj.PosTspecPriceNew.deduct_rate;
            obj.Count = obj.PosTspecPriceNew.onebuy_qty;
        }
    }
}
