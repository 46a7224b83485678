/*
 * Sets up one scanned item for promotion pricing. CalcuMerchandisProps runs in a fixed order:
 * subclasses resolve the real item code, then the item's extended data is loaded and its
 * saleability checked, then promotion info is fetched, and finally subclasses compare prices. All
 * steps share state through this object's properties. GetVipPrice separately derives VipPrice from
 * the current ItemPrice and a sale-way code.
 */
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;

namespace Selrolio.BI.PDA.Promotion
{
    public class MerchandiseBase : AbsMerchandise
    {
        public bool SxType { get; set; }

        /// <summary>
        /// In the fresh-code subclasses, the value "J" switches the quantity divisor from 1000 to
        /// PluFreshQty.
        /// </summary>
        public string SxFlag { get; set; }

        public override void CalcuMerchandisProps(BasePromotionReqItem req)
        {
            // GetRealItemSubNo must run first, because GetPromotionInfo copies the resolved
            // ItemSubNo into the request. The raw request code passed to the next call is used
            // only in its exception messages; the lookup uses ItemId.
            GetRealItemSubNo(req.ItemSubNo);
            GetMerchandisExtendedInfo(req.ItemSubNo);
            GetPromotionInfo(req);
            ToComparePriceAndAssignLowestPriceToItemPrice();
        }

        public virtual void GetPromotionInfo(BasePromotionReqItem req)
        {
            // The request is overwritten with this object's branch and resolved code before it
            // looks up promotion prices against this object.
            req.BranchNo = this.BranchNo;
            req.ItemSubNo = this.ItemSubNo;
            req.GetPromotionPrice(this);
        }

        /// <summary>
        /// This default does nothing, so a subclass that doesn't override it leaves ItemPrice at
        /// the source price.
        /// </summary>
        public virtual void ToComparePriceAndAssignLowestPriceToItemPrice()
        {
        }

        public virtual void GetRealItemSubNo(string ItemSubNo)
        {
        }

        public virtual void GetMerchandisExtendedInfo(string ItemSubNo)
        {
            // A missing record for ItemId raises ItemDoesNotExitException before any property is
            // set.
            var model = _saleOrderDI.GetItemExtInfo(this.ItemId);

            if (model == null)
            {
                throw new ItemDoesNotExitException(ItemSubNo);
            }
            this.UseFlag = model.use_flag;
            this.LifeCycleFlag = model.use_flag;
            this.MinSalePrice = model.min_saleprice;
            this.ItemClsNo = model.item_clsno;
            this.ItemSubNo2 = model.item_subno;
            this.SxFlag = model.sx_flag;
            this.SxType = model.sx_type;
            this.ItemSize = model.item_size;
            this.EnablePosSale = model.enable_possale;
            this.CustgivingFlag = model.custgiving_flag;
            // The whole record is logged as JSON before the checks, so rejected items are logged
            // too.
            SysLogHelper.Info(_sysLogChannel, "PDA:GetMerchandisPropsEx", JsonHelper.ToJsonStr(model));
            //商品在当前门店禁止使用    
            if (model.use_flag == "0")
            {
                throw new CannotSellInCurrentBranchException(ItemSubNo);
            }
            // Lifecycle values 0, 1 and 7 each raise their own exception; any other value passes.
            if (model.lifecycle_flag == "0")
            {
                throw new CannotSellInCurrentLifecycle0Exception(ItemSubNo);
            }
            if (model.lifecycle_flag == "1")
            {
                throw new CannotSellInCurrentLifecycle1Exception(ItemSubNo);
            }
            if (model.lifecycle_flag == "7")
            {
                throw new CannotSellInCurrentLifecycle7Exception(ItemSubNo);
            }
            if (!model.enable_possale)
            {
                throw new CannotSellInPosException(ItemSubNo);
            }
            //非销售商品不能销售
            if (model.custgiving_flag == "1")
            {
                throw new NonSaleCommodityCannotSellException(ItemSubNo);
            }
            //不与价格查询:30和40
            this.BranchId = _saleOrderDI.GetBranchId(this.BranchNo);
            // The flag must be non-empty, and at least two characters long when it starts with
            // "3", or Substring throws.
            var ctrlPriceFlag = _saleOrderDI.GetCtrlPriceFlag(this.BranchId, this.ItemId);
            // Because && binds tighter than ||, this reads as (first "3" and second "0") or first
            // "4". So "30" and "41" are rejected, while "31" passes.
            if (ctrlPriceFlag.Substring(0, 1) == "3" && ctrlPriceFlag.Substring(1, 1) == "0" || ctrlPriceFlag.Substring(0, 1) == "4")
            {
                throw new RegardlessOfPriceItemException(ItemSubNo);
            }
            // A blank factor means the item is sold in its base unit: factor "1" with the stored
            // item code. Otherwise the scanned Input code and its factor are used.
            var unitFactor = _saleOrderDI.GetUnitFactor(this.Input);
            if (string.IsNullOrWhiteSpace(unitFactor))
            {
                this.UnitFactor = "1";
                this.ItemSubNo1 = this.ItemSubNo2;
            }
            else
            {
                this.UnitFactor = unitFactor;
                this.ItemSubNo1 = this.Input;
            }
            string sourcePriceStr = _saleOrderDI.GetSourcePrice(new BitItemPriceRequest3()
            {
                unit_factor = this.UnitFactor,
                branch_id = this.BranchId,
                item_id = this.ItemId,
                item_subno1 = this.ItemSubNo1,
                item_subno2 = this.ItemSubNo2
            });
            // The price string must parse as a decimal, or FormatException is thrown.
            this.SourcePrice = decimal.Parse(sourcePriceStr);
            // The purchase-price check applies only when pos_check_inprice is "1"; a sale price
            // equal to InPrice passes.
            if (_saleOrderDI.GetSystSystem("pos_check_inprice") == "1" && this.SourcePrice < this.InPrice)
            {
                throw new SalePriceIslowerThanPurchasePriceCannotSellException(ItemSubNo);
            }
            // ItemPrice starts at the source price.
            this.ItemPrice = this.SourcePrice;
        }

        /// <summary>
        /// When ItemPrice is above MinSalePrice, sale way "0" applies VipDiscount but never goes
        /// below MinSalePrice. For example, 10 × 0.9 = 9 &lt; 9.5 gives 9.5. Otherwise way "0"
        /// keeps ItemPrice. Ways "1"–"3" take the looked-up tier price in both cases, and any other
        /// code keeps ItemPrice.
        /// </summary>
        public void GetVipPrice(string SaleWay)
        {
            BitItemPriceRequest4 req = new BitItemPriceRequest4()
            {
                branch_id = this.BranchId,
                item_id = this.ItemId,
                item_subno1 = this.ItemSubNo1,
                item_subno2 = this.ItemSubNo2,
                sale_price = this.SourcePrice.ToString(),
                unit_factor = this.UnitFactor
            };
            BitItemPrice4 price = _saleOrderDI.GetVipPrice(req);
            if (this.ItemPrice > this.MinSalePrice)
            {
                switch (SaleWay)
                {
                    case "0":
                        this.VipPrice = (this.ItemPrice * this.VipDiscount < this.MinSalePrice) ? this.MinSalePrice : (this.ItemPrice * this.VipDiscount);
                        break;
                    case "1":
                        this.VipPrice = price.vip_price1;
                        break;
                    case "2":
                        this.VipPrice = price.vip_price2;
                        break;
                    case "3":
                        this.VipPrice = price.vip_price3;
                        break;
                    default:
                        this.VipPrice = this.ItemPrice;
                        break;
                }
                return;
            }
            switch (SaleWay)
            {
                case "0":
                    this.VipPrice = this.ItemPrice;
                    break;
                case "1":
                    this.VipPrice = price.vip_price1;
                    break;
                case "2":
                    this.VipPrice = price.vip_price2;
                    break;
                case "3":
                    this.VipPrice = price.vip_price3;
                    break;
                default:
                    this.VipPrice = this.ItemPrice;
                    break;
            }
        }
    }
}
