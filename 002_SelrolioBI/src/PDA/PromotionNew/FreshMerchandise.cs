/*
 * Handles fresh-produce barcode items. The two-argument Create picks FreshMerchandise13 for a
 * 13-character code and FreshMerchandise18 for any other length, and wires in the log channel and
 * a SaleOrderDI. The subclasses override ComparePriceAndAssignLowestPriceToItemPrice, which
 * ToComparePriceAndAssignLowestPriceToItemPrice calls before recording ResItem. Loading extended
 * info also sets the amount and quantity divisors from system settings; the barcode parsers use
 * these to turn digit groups into amounts and weights. GetRealItemSubNo maps a prefixed scale code
 * to a catalogue item, and GetNoMemberSpecialPrice gathers candidate special prices.
 */
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selrolio.BI.PDA.PromotionNew
{
    /// <summary>
    /// 生鲜码类
    /// </summary>
    public class FreshMerchandise : AbsMerchandise
    {
        /// <summary>
        /// Creates a plain FreshMerchandise without choosing a barcode subclass, so ItemSubNo is
        /// left unset.
        /// </summary>
        public static FreshMerchandise Create(SysLogChannel sysLogChannel)
        {
            FreshMerchandise freshMerchandis
                = new FreshMerchandise()
                {
                    _sysLogChannel = sysLogChannel,
                    _saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel),
                };


            return freshMerchandis;
        }

        /// <summary>
        /// Divisor for the barcode's amount digits, set by GetAmtPrecision to 1, 10, 100 or 1000.
        /// </summary>
        public decimal PluFreshAmt { get; set; }

        /// <summary>
        /// Divisor for count-priced quantities. Only GetQtyPrecision with SxFlag "J" sets it;
        /// otherwise it keeps 0 or its earlier value.
        /// </summary>
        public decimal PluFreshQty { get; set; }

        /// <summary>
        /// ResQty, ResAmt and ResPrice hold the quantity, amount and unit price derived from the
        /// barcode by the AmtQty strategies.
        /// </summary>
        public decimal ResQty { get; set; }

        public decimal ResAmt { get; set; }

        public decimal ResPrice { get; set; }

        /// <summary>
        /// Holds ItemSubNo as it stood right after the price comparison.
        /// </summary>
        public string ResItem { get; set; }

        /// <summary>
        /// Only length 13 selects the 13-character class; every other length, 5 or 18 included,
        /// gets FreshMerchandise18.
        /// </summary>
        public static FreshMerchandise Create(SysLogChannel sysLogChannel, string ItemSubNo)
        {
            FreshMerchandise freshMerchandis = null;
            if (ItemSubNo.Length == 13)
            {
                freshMerchandis = new FreshMerchandise13();
                freshMerchandis.ItemSubNo = ItemSubNo;
            }
            else
            {
                freshMerchandis = new FreshMerchandise18();
                freshMerchandis.ItemSubNo = ItemSubNo;
            }
            freshMerchandis._sysLogChannel = sysLogChannel;
            freshMerchandis._saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);

            return freshMerchandis;
        }

        /// <summary>
        /// Empty here; FreshMerchandise13 and FreshMerchandise18 supply the barcode-specific
        /// parsing and price choice.
        /// </summary>
        public virtual void ComparePriceAndAssignLowestPriceToItemPrice()
        {
        }

        /// <summary>
        /// ResItem is set after the subclass has run, so it holds ItemSubNo at that point.
        /// </summary>
        public override void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
            ComparePriceAndAssignLowestPriceToItemPrice();
            ResItem = this.ItemSubNo;

        }

        /// <summary>
        /// 获取商品扩展信息
        /// </summary>
        /// <param name="item"></param>
        /// <param name="factorInfo"></param>
        public override void GetMerchandisExtendedInfo(BitItemInfoEx1 item, BitItemUnit4 factorInfo)
        {
            try
            {
                // The base load runs first, and GetQtyPrecision then reads SxFlag as it stands
                // after that load.
                base.GetMerchandisExtendedInfo(item, factorInfo);
                GetAmtAndQtyPrecision();
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:FreshMerchandis :", " GetMerchandisExtendedInfo ex:" + ex.Message + ex.StackTrace, "");
                throw ex;
            }
        }

        public override void GetMerchandisExtendedInfo(string ItemSubNo)
        {
            try
            {
                base.GetMerchandisExtendedInfo(ItemSubNo);
                GetAmtAndQtyPrecision();
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:FreshMerchandis :", " GetMerchandisExtendedInfo ex:" + ex.Message + ex.StackTrace, "");
                throw ex;
            }
        }

        public void GetAmtAndQtyPrecision()
        {
            try
            {
                GetAmtPrecision();
                GetQtyPrecision();
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:FreshMerchandis :", " GetAmtAndQtyPrecision ex:" + ex.Message + ex.StackTrace, "");
                throw ex;
            }
        }

        public override void GetRealItemSubNo(string ItemSubNoStr)
        {
            var pos_plu_freshno = _saleOrderDI.GetPosPluFreshno();
            string getPosPluFreshno = "";

            try
            {
                // A code shorter than the prefix makes Substring throw; the error is logged and
                // the method returns with no fields changed.
                getPosPluFreshno = ItemSubNoStr.Substring(0, pos_plu_freshno.Length);
            }
            catch (Exception exc)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:GetRealItemSubNo :", "ItemSubNoStr:" + ItemSubNoStr + ",Message:" + exc.Message + exc.StackTrace, "");

                return;
            }
            SysLogHelper.Info(_sysLogChannel, "PDA:GetRealItemSubNo :", "ItemSubNoStr:" + ItemSubNoStr + ",pos_plu_freshno:" + pos_plu_freshno);
            if (getPosPluFreshno == pos_plu_freshno)
            {
                // Codes of any other length, or containing non-digits, are left unresolved.
                if (ItemSubNoStr.Length == 13 || ItemSubNoStr.Length == 18)
                {
                    if (!StringHelper.IsNumber(ItemSubNoStr))
                    {
                        return;
                    }
                    // Takes the characters after the prefix up to index 7, which is 7 minus the
                    // prefix length of them. With the prefix "2", that is the six characters at
                    // index 1–6.
                    ItemSubNoStr = ItemSubNoStr.Substring(pos_plu_freshno.Length, 7 - pos_plu_freshno.Length);
                    List<BIVItemSubnoResq> list = _saleOrderDI.GetVItemList(ItemSubNoStr);
                    // Fields are filled only on exactly one match; zero or several matches leave
                    // them as they were. Input receives the extracted code, not the full barcode.
                    if (list.Count == 1)
                    {
                        ItemId = list.FirstOrDefault().item_id;
                        UnitNo = list.FirstOrDefault().unit_no;
                        ItemName = list.FirstOrDefault().item_name;
                        ItemNo = list.FirstOrDefault().item_no;
                        Input = ItemSubNoStr;
                        ItemClsId = list.FirstOrDefault().item_clsid;
                    }
                }
            }
        }

        /// <summary>
        /// Maps pos_plu_freshamt to a divisor: "0"→1, "1"→10, "2"→100, "3"→1000, and anything else
        /// →100. With "2", amount digits 01250 mean 12.50.
        /// </summary>
        private void GetAmtPrecision()
        {
            decimal d;
            d = 0;
            switch (_saleOrderDI.GetSystSystem("pos_plu_freshamt"))                                     // 计算金额方式
            {
                case "0":
                    d = 1;
                    break;

                case "1":
                    d = 10;
                    break;

                case "2":
                    d = 100;
                    break;

                case "3":
                    d = 1000;
                    break;

                default:
                    d = 100;
                    break;
            }
            PluFreshAmt = d;
        }

        /// <summary>
        /// Uses the same mapping for pos_plu_jjqtyrate, except that the default is 1, and applies
        /// it only to count-priced (SxFlag "J") items.
        /// </summary>
        public void GetQtyPrecision()
        {
            decimal d = 0;
            if (SxFlag == "J")
            {
                switch (_saleOrderDI.GetSystSystem("pos_plu_jjqtyrate"))         //计件的重量换算
                {
                    case "0":
                        d = 1;
                        break;

                    case "1":
                        d = 10;
                        break;

                    case "2":
                        d = 100;
                        break;

                    case "3":
                        d = 1000;
                        break;

                    default:
                        d = 1;
                        break;
                }
                PluFreshQty = d;
            }
        }

        /// <summary>
        /// Rebuilds the list on every call with up to three candidates in fixed order: member
        /// special "AA", single-item discount priced from ItemPrice, and single-item special. Null
        /// results are skipped. The order matters when two candidates share the lowest price,
        /// because the 13-character A strategy takes the first one.
        /// </summary>
        public virtual void GetNoMemberSpecialPrice()
        {
            PosTspecPriceNewList = new List<PosTspecPriceNew1>();
            //查找指定会员特价
            var posTspecPriceNew = _saleOrderDI.GetSpecPrice(BranchId, ItemSubNo1, ItemId, "AA");
            if (posTspecPriceNew != null)
                PosTspecPriceNewList.Add(posTspecPriceNew);

            //查找单件折扣价
            var posTspecPriceNew1 = _saleOrderDI.GetSingleDiscountPrice(BranchId, ItemSubNo1, ItemId, ItemPrice);
            if (posTspecPriceNew1 != null)
                PosTspecPriceNewList.Add(posTspecPriceNew1);

            //查找单件特价
            var posTspecPriceNew2 = _saleOrderDI.GetSingleSpecialPrice(BranchId, ItemSubNo1, ItemId);
            if (posTspecPriceNew2 != null)
                PosTspecPriceNewList.Add(posTspecPriceNew2);

            SysLogHelper.Info(_sysLogChannel, "PDA:GetNoMemberSpecialPrice", PosTspecPriceNewList.Count.ToString());
        }

        /// <summary>
        /// 是否生鲜码商品
        /// </summary>
        /// <param name="ItemSubNo"></param>
        /// <param name="BranchNo"></param>
        /// <returns></returns>
        public bool IsFreshMerchandise(string ItemSubNo, string BranchNo)
        {
            // The is test also accepts subclasses such as FreshMerchandise13 and
            // FreshMerchandise18.
            var obj = AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem {ItemSubNo= ItemSubNo, BranchNo= BranchNo });
            if (obj is FreshMerchandise)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Applies the same test as IsFreshMerchandise.
        /// </summary>
        public bool IsFreshGeneralMerchandise(string ItemSubNo, string BranchNo)
        {
            var obj = AbsMerchandise.Create(_sysLogChannel, new BasePromotionReqItem { ItemSubNo = ItemSubNo, BranchNo = BranchNo });
            if (obj is FreshMerchandise)
            {
              return true;
            }
            else
                return false;
        }
    }
}
