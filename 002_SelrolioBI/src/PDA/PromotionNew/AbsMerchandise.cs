/*
 * Models one scanned item for PDA promotion pricing and builds the right subtype from a scanned
 * barcode. Create looks the barcode up through SaleOrderDI. No match goes to
 * FreshMerchandise.Create, one match becomes FreshMerchandise5 when the item's sx_flag is "Z" or
 * "J" and GeneralMerchandise otherwise, and more than one match throws. Create stores the log
 * channel and the SaleOrderDI on the instance, and the extended-info overloads and GetVipPrice
 * call through them. The extended-info methods copy item attributes, reject items that can't be
 * sold, and set UnitFactor, SourcePrice and ItemPrice, which GetVipPrice then reads.
 * GetPromotionInfo passes the finished instance to the request's GetPromotionPrice.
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
    /// 一般小票领域库存商品
    /// </summary>
    public abstract class AbsMerchandise
    {
        /// <summary>
        /// Logging channel and data access assigned by Create; the extended-info and VIP price
        /// methods call through them, so they have to be set before those methods run.
        /// </summary>
        protected SysLogChannel _sysLogChannel;
        protected SaleOrderDI _saleOrderDI;

        /// <summary>
        /// 商品促销组1
        /// </summary>
        public List<PromotionBuyMap> PromotionBuyMapList { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public int ItemId { get; set; }
        /// <summary>
        /// 商品第一条码
        /// </summary>
        public string ItemSubNo { get; set; }
        /// <summary>
        /// 单位编码
        /// </summary>
        public string UnitNo { get; set; }
        /// <summary>
        /// 商品第一、二条码其一
        /// </summary>
        public string ItemSubNo1 { get; set; }
        /// <summary>
        /// 商品第二条码
        /// </summary>
        public string ItemSubNo2 { get; set; }
        /// <summary>
        /// 门店号
        /// </summary>
        public string BranchNo { get; set; }
        /// <summary>
        /// 单位换算系数
        /// </summary>
        public string UnitFactor { get; set; }
        /// <summary>
        /// 一卡优惠属性(1表示享受，0表示无权享受)
        /// </summary>
        public string YhFlag { get; set; }

        /// <summary>
        /// GetVipPrice takes its own SaleWay parameter, which hides this property inside that
        /// method.
        /// </summary>
        public string SaleWay { get; set; }

        /// <summary>
        /// Multiplier used by GetVipPrice for sale way "0": with ItemPrice 10 and VipDiscount 0.9
        /// the candidate VIP price is 9, raised to MinSalePrice if that is higher.
        /// </summary>
        public decimal VipDiscount { get; set; }
        /// <summary>
        /// 会员卡类型
        /// </summary>
        public string CardType { get; set; }

        /// <summary>
        /// 商品原价
        /// </summary>
        public decimal SourcePrice { get; set; }

        /// <summary>
        /// 商品价格
        /// </summary>
        public decimal ItemPrice { get; set; }
        /// <summary>
        /// 商品输入条码
        /// </summary>
        public string InputSubNo { get; set; }

        /// <summary>
        /// 门店ID
        /// </summary>
        public string BranchId { get; set; }

        /// <summary>
        /// Result of GetVipPrice, chosen by sale way and by whether ItemPrice is above
        /// MinSalePrice.
        /// </summary>
        public decimal VipPrice { get; set; }
        /// <summary>
        /// 特价对比价格
        /// </summary>
        public decimal SpecPrice { get; set; }
        /// <summary>
        /// 促销编码
        /// </summary>
        public string FlowId { get; set; }
        public SingleProductResp PromotionResult { get; set; }

        /// <summary>
        /// 增价促销
        /// </summary>
        public PosTspecPriceNew1 PosTspecPriceNew { get; set; }
        /// <summary>
        /// 增价促销
        /// </summary>
        public List<PosTspecPriceNew1> PosTspecPriceNewList { get; set; }
        /// <summary>
        /// 商品特殊标志（1-不能打折，2-不能手工改价，3-不能会员价）
        /// </summary>
        public string SpecFlag { get; set; }
        /// <summary>
        /// 特殊商品标志ID单（位图储存）
        /// </summary>
        public string SpecFlagId { get; set; }

        /// <summary>
        /// 商品折扣限制
        /// </summary>
        public string DeductRate { get; set; }


        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemNo { get; set; }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string ItemSize { get; set; }

        /// <summary>
        /// 商品周期
        /// </summary>
        public string LifeCycleFlag { get; set; }

        /// <summary>
        /// 最低售价
        /// </summary>
        public decimal MinSalePrice { get; set; }

        /// <summary>
        /// Copied from item.use_flag; "0" makes both extended-info overloads throw
        /// CannotSellInCurrentBranchException.
        /// </summary>
        public string UseFlag { get; set; }

        public string ItemClsNo { get; set; }

        /// <summary>
        /// 会员卡类型id
        /// </summary>
        public string VipCardTypeId { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipNo { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Count { get; set; }
        /// <summary>
        /// 输入商品条码
        /// </summary>
        public string Input { get; set; }

        /// <summary>
        /// POS系统允许销售
        /// </summary>
        public bool EnablePosSale { get; set; }

        /// <summary>
        /// 供应商id
        /// </summary>
        public int SupId { get; set; }

        /// <summary>
        /// 实物或虚物
        /// </summary>
        public bool SxType { get; set; }

        /// <summary>
        /// 商品属性标志
        /// </summary>
        public string SxFlag { get; set; }

        /// <summary>
        /// 成本价
        /// </summary>
        public decimal InPrice { get; set; }

        /// <summary>
        /// 排序号 （但不能用于区分商品排序，只能用于区分商品的排序，同一类型商品的排序还取决于这个类型商品进入这个排序的顺序）
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 商品类别
        /// </summary>
        public string ItemClsId { get; set; }

        /// <summary>
        /// Filled from item_brand, but only by the overload that takes BitItemInfoEx1.
        /// </summary>
        public int Brand { get; set; }

        /// <summary>
        /// 管价标识
        /// </summary>
        public string CtrlPriceFlag { get; set; }

        /// <summary>
        /// Builds the subtype that matches the barcode in the request and copies the request's
        /// branch, quantity and card number onto it.
        /// </summary>
        public static AbsMerchandise Create( SysLogChannel sysLogChannel, BasePromotionReqItem req)
        {

            AbsMerchandise merchandise = null;
            SaleOrderDI saleOrderDI = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(sysLogChannel);
            // The number of rows returned for the scanned barcode decides which branch below runs.
            List<BIVItemSubnoResq> itemInfoList = saleOrderDI.GetVItemList(req.ItemSubNo);
            // One barcode matching several items is ambiguous, so creation stops with
            // MultipleSameItemException before any object is built.
            if (itemInfoList.Count > 1)
            {
                throw new MultipleSameItemException(req.ItemSubNo);
            }
            // With no row, the barcode is handed to FreshMerchandise.Create, which the comment
            // calls the weighing-barcode case; the item fields in the other branch are not filled
            // here.
            if (itemInfoList.Count == 0)
            {
                //称重条码
                merchandise = FreshMerchandise.Create(sysLogChannel, req.ItemSubNo);
            }
            else if (itemInfoList.Count == 1)
            {
                // The single row's item_id is checked against the extension info: sx_flag "Z" or
                // "J" gives FreshMerchandise5, and anything else gives GeneralMerchandise.
                if (AbsMerchandise.IsFreshGeneralMerchandise(saleOrderDI, itemInfoList.FirstOrDefault().item_id))
                {
                    merchandise = new FreshMerchandise5();
                }
                else
                {
                    merchandise = new GeneralMerchandise();
                }
                // Copies identity, cost price, class and supplier from the single row. This ItemId
                // is the key that the extended-info and VIP price methods later query by.
                merchandise.ItemId = itemInfoList.FirstOrDefault().item_id;
                merchandise.ItemSubNo = itemInfoList.FirstOrDefault().item_subno;
                merchandise.UnitNo = itemInfoList.FirstOrDefault().unit_no;
                merchandise.ItemName = itemInfoList.FirstOrDefault().item_name;
                merchandise.ItemNo = itemInfoList.FirstOrDefault().item_no;
                merchandise.InPrice = itemInfoList.FirstOrDefault().in_price;
                merchandise.ItemClsId = itemInfoList.FirstOrDefault().item_clsid;
                merchandise.SupId = itemInfoList.FirstOrDefault().sup_id;
            }
            // Runs for both branches, so whichever subtype was built keeps the same log channel
            // and SaleOrderDI that did the lookup.
            merchandise._sysLogChannel = sysLogChannel;
            merchandise._saleOrderDI = saleOrderDI;
            // Both properties keep the barcode as scanned. Input later drives the unit-factor
            // lookup and becomes ItemSubNo1 when a unit factor applies.
            merchandise.InputSubNo = req.ItemSubNo;
            merchandise.Input = req.ItemSubNo;
            merchandise.BranchNo = req.BranchNo;
            merchandise.Count = req.Count;
            merchandise.VipNo = req.VipNo;
            return merchandise;
        }

        /// <summary>
        /// Returns true only when extension info exists and its sx_flag is "Z" or "J". A null
        /// record gives false, and any exception from the lookup is rethrown to the caller.
        /// </summary>
        public static bool IsFreshGeneralMerchandise(SaleOrderDI saleOrderDI, int ItemId)
        {
            try
            {
                BitItemInfoEx ItemProps = saleOrderDI.GetItemExtInfo(ItemId);
                //生鲜或者加工食品走5状态
                if(ItemProps!=null)
                {
                    if (ItemProps.sx_flag == "Z" || ItemProps.sx_flag == "J")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Empty in the base; GeneralMerchandise overrides it to store the given barcode as
        /// ItemSubNo.
        /// </summary>
        public virtual void GetRealItemSubNo(string ItemSubNo)
        {

        }

        /// <summary>
        /// Empty in the base; GeneralMerchandise hands this step to GeneralMerchandiseAmtQty.
        /// </summary>
        public virtual void ToComparePriceAndAssignLowestPriceToItemPrice()
        {

        }
        /// <summary>
        /// Overwrites the request's branch and barcode with this item's values before calling
        /// GetPromotionPrice with this instance. The base request's version of that method does
        /// nothing.
        /// </summary>
        public virtual void GetPromotionInfo(BasePromotionReqItem req)
        {
            req.BranchNo = this.BranchNo;
            req.ItemSubNo = this.ItemSubNo;
            req.GetPromotionPrice(this);
        }

        /// <summary>
        /// 扩展信息，普通商品属性信息，生鲜属性信息也是继承的这个方法
        /// 传入单位条码的基本单位编码，根据商品编码和单位条码，构造商品，商品原价
        /// </summary>
        /// <param name="item"></param>
        /// <param name="factorInfo"></param>
        public virtual void GetMerchandisExtendedInfo(BitItemInfoEx1 item,BitItemUnit4 factorInfo)
        {
            /*   商品周期	LIFECYCLE_FLAG
                    '0'=正常流转
                    '1'=基本淘汰 
                    '2'=新增款 
                    '3'=试卖款 
                    '4'=新用款 
                    '5'=淘汰款 
                    '6'=清库款 
                    '7'=禁购款 
                    '8'=待定款
             */
            if (item == null)
            {
                throw new ItemDoesNotExitException(ItemSubNo);
            }
            // The attributes are copied before the sale checks, so they are already on the
            // instance when one of those checks throws.
            UseFlag = item.use_flag;
            LifeCycleFlag = item.lifecycle_flag;
            MinSalePrice = item.min_saleprice;
            ItemClsNo = item.item_clsno;
            ItemSubNo2 = item.item_subno;
            SxFlag = item.sx_flag;
            SxType = item.sx_type;
            ItemSize = item.item_size;
            EnablePosSale = item.enable_possale;
            Brand = item.item_brand;

            SysLogHelper.Info(_sysLogChannel, "PDA:GetMerchandisExtendedInfo", JsonHelper.ToJsonStr(item));

            // Sale checks run in this order: use_flag "0", lifecycle "0", "1" or "7", and POS sale
            // disabled. Each throws its own exception, and any other lifecycle value passes.
            if (item.use_flag == "0")
                throw new CannotSellInCurrentBranchException(ItemSubNo);//当前门店不能销售
            if (item.lifecycle_flag == "0")
                throw new CannotSellInCurrentLifecycle0Exception(ItemSubNo);//当前门店不能销售
            if (item.lifecycle_flag == "1")
                throw new CannotSellInCurrentLifecycle1Exception(ItemSubNo);//当前门店不能销售
            if (item.lifecycle_flag == "7")
                throw new CannotSellInCurrentLifecycle7Exception(ItemSubNo);//当前门店不能销售
            if (!item.enable_possale)
                throw new CannotSellInPosException(ItemSubNo);//POS不能销售

            // BranchId is resolved from BranchNo, which Create copied from the request. If this
            // lookup or the supplier lookup fails, the error is logged and rethrown.
            try
            {
                //门店Id
                BranchId = _saleOrderDI.GetBranchId(BranchNo);

                // The supplier returned here replaces the sup_id that Create copied from the
                // barcode row.
                BitItemSup4 sup = _saleOrderDI.GetSupInfo(ItemId);
                SupId = sup.sup_id;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:GetMerchandisExtendedInfo", ex.Message + ex.StackTrace, "");
                throw ex;
            }

            string temp_flag = "";

            //获取商品经销方式、管价标志
            try
            {
                // The first two characters of the returned flag select the price-control case
                // below.
                temp_flag = _saleOrderDI.GetCtrlPriceFlag(BranchId, ItemId);
                SysLogHelper.Info(_sysLogChannel, "PDA:GetMerchandisExtendedInfo temp_flag", string.Format("BranchId:{0},ItemId:{1},temp_flag:", BranchId, ItemId) + temp_flag);
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:GetMerchandisExtendedInfo temp_flag", "temp_flag:" + temp_flag, "");
                throw ex;
            }

            //如果取出来的值为空说明"商品经销方式、管价标志"没有数据则提示user没有数据
            if (temp_flag == null)
            {
                // A null flag stops the pricing here with a plain Exception.
                throw new Exception("商品经销方式、管价标志没有数据");
            }

            //初始化管价标志 不受管价控制
            CtrlPriceFlag = "1";

            //如果商品属于不受价格控制
            if ((temp_flag.Substring(0, 1) == "4" && temp_flag.Substring(1, 1) == "0") || (temp_flag.Substring(0, 1) == "3" && temp_flag.Substring(1, 1) == "0"))
            {
                //会员卡折扣、会员卡满额折扣暂时也收受管价控制
                if (!(this is FreshMerchandise18) && !(this is FreshMerchandise13))
                {
                    //部分商户的商品不受管价控制
                    List<string> ctrlPriceFlagList = AppConfigHelper.CtrlPriceFlag.Split(',').ToList();
                    // Flags "40" and "30" mark price-controlled items. Apart from
                    // FreshMerchandise18 and FreshMerchandise13, such an item passes only when the
                    // customer id is in the comma-separated CtrlPriceFlag setting, and
                    // CtrlPriceFlag then becomes "0"; otherwise RegardlessOfPriceItemException is
                    // thrown. For example, with setting "12,34", customer 34 passes and customer
                    // 56 throws.
                    if (ctrlPriceFlagList.Any())
                    {
                        //判断这个商户是否在集合里面，在，就设置管价标识为0
                        if (ctrlPriceFlagList.Contains(_sysLogChannel.custId.ToString()))
                        {

                            SysLogHelper.Info(_sysLogChannel, "管价标识", AppConfigHelper.CtrlPriceFlag);

                            //0 受管价控制
                            CtrlPriceFlag = "0";
                        }
                        //不在集合里面直接抛出异常原来的操作
                        else
                        {
                            throw new RegardlessOfPriceItemException(ItemSubNo);//受管价控制
                        }
                    }
                    else
                    {
                        throw new RegardlessOfPriceItemException(ItemSubNo);//受管价控制
                    }

                }
            }

            // Without unit-barcode info the base unit is assumed: factor "1", with the item's own
            // barcode ItemSubNo2 used as ItemSubNo1. With unit-barcode info, the factor comes from
            // factorInfo and the scanned Input is used as the price barcode.
            if (factorInfo == null)
            {
                UnitFactor = "1";
                ItemSubNo1 = this.ItemSubNo2;
            }
            else
            {
                UnitFactor = factorInfo != null ?factorInfo.unit_factor.ToString():null;
                ItemSubNo1 = this.Input;
            }

            //商品价格
            string item_price = _saleOrderDI.GetSourcePrice(new BitItemPriceRequest3()
            {
                unit_factor = UnitFactor,
                branch_id = BranchId,
                item_id = ItemId,
                item_subno1 = ItemSubNo1,
                item_subno2 = ItemSubNo2
            });
            // decimal.Parse throws on a null or non-numeric price string, so a missing price ends
            // the call here.
            SourcePrice = decimal.Parse(item_price);//新增商品
            //判断商品零售价格是否低于商品成本价
            if (_saleOrderDI.GetSystSystem("pos_check_inprice")=="1" && SourcePrice < InPrice)
            {
                // Runs only when system setting pos_check_inprice is "1". A source price below
                // InPrice, the cost Create copied, blocks the sale: for example, price 4.50
                // against cost 5.00 throws.
                throw new SalePriceIslowerThanPurchasePriceCannotSellException(ItemSubNo);//商品售价小于成本价，不能销售
            }
            // ItemPrice starts equal to SourcePrice; GetVipPrice compares it with MinSalePrice.
            ItemPrice = SourcePrice;
        }

        /// <summary>
        /// 扩展信息
        /// </summary>
        /// <param name="ItemSubNo"></param>
        public virtual void GetMerchandisExtendedInfo(string ItemSubNo)
        {
            /*   商品周期	LIFECYCLE_FLAG
                    '0'=正常流转
                    '1'=基本淘汰 
                    '2'=新增款 
                    '3'=试卖款 
                    '4'=新用款 
                    '5'=淘汰款 
                    '6'=清库款 
                    '7'=禁购款 
                    '8'=待定款
             */
            BitItemInfoEx item = _saleOrderDI.GetItemExtInfo(ItemId);
            // Reads the extension info by the ItemId set in Create. The exceptions in this
            // overload report the ItemSubNo parameter, not the property.
            if (item == null)
            {
                throw new ItemDoesNotExitException(ItemSubNo);
            }
            // Copies the same attributes as the other overload, except Brand.
            UseFlag = item.use_flag;
            LifeCycleFlag = item.lifecycle_flag;
            MinSalePrice = item.min_saleprice;
            ItemClsNo = item.item_clsno;
            ItemSubNo2 = item.item_subno;
            SxFlag = item.sx_flag;
            SxType = item.sx_type;
            ItemSize = item.item_size;
            EnablePosSale = item.enable_possale;

            SysLogHelper.Info(_sysLogChannel, "PDA:GetMerchandisPropsEx", JsonHelper.ToJsonStr(item));

            // Same sale checks, in the same order, as the other overload.
            if (item.use_flag == "0")
                throw new CannotSellInCurrentBranchException(ItemSubNo);//当前门店不能销售
            if (item.lifecycle_flag == "0")
                throw new CannotSellInCurrentLifecycle0Exception(ItemSubNo);//当前门店不能销售
            if (item.lifecycle_flag == "1")
                throw new CannotSellInCurrentLifecycle1Exception(ItemSubNo);//当前门店不能销售
            if (item.lifecycle_flag == "7")
                throw new CannotSellInCurrentLifecycle7Exception(ItemSubNo);//当前门店不能销售
            if (!item.enable_possale)
                throw new CannotSellInPosException(ItemSubNo);//POS不能销售

            // Unlike the other overload, this one never assigns BranchId. The price-flag and price
            // lookups below use whatever value BranchId already holds.
            try
            {
                BitItemSup4 sup = _saleOrderDI.GetSupInfo(ItemId);
                SupId = sup.sup_id;
            }
            catch (Exception ex)
            {
                SysLogHelper.Error(_sysLogChannel, "PDA:GetMerchandisExtendedInfo", "GetMerchandisExtendedInfo1 ex: " + ex.Message + ex.StackTrace + " ", "");
                throw ex;
            }

            //如果是不受价格控制的商品
            string temp_flag = _saleOrderDI.GetCtrlPriceFlag(BranchId, ItemId);
            // Here flags "40" and "30" always throw. There is no subtype or customer exception,
            // and CtrlPriceFlag is left as it was.
            if ((temp_flag.Substring(0, 1) == "4" && temp_flag.Substring(1, 1) == "0") || (temp_flag.Substring(0, 1) == "3" && temp_flag.Substring(1, 1) == "0"))
            {
                throw new RegardlessOfPriceItemException(ItemSubNo);//受管价控制
            }

            // The unit factor is looked up from the scanned Input. A blank result means the base
            // unit, with factor "1" and ItemSubNo2 as the price barcode; otherwise the scanned
            // barcode prices that unit.
            UnitFactor = _saleOrderDI.GetUnitFactor(Input);
            if (string.IsNullOrWhiteSpace(UnitFactor))
            {
                UnitFactor = "1";
                ItemSubNo1 = ItemSubNo2;
            }
            else
            {
                UnitFactor = UnitFactor;
                ItemSubNo1 = Input;
            }
            //商品价格
            string item_price = _saleOrderDI.GetSourcePrice(new BitItemPriceRequest3()
            {
                unit_factor = UnitFactor,
                branch_id = BranchId,
                item_id = ItemId,
                item_subno1 = ItemSubNo1,
                item_subno2 = ItemSubNo2
            });
            // This overload has no cost-price check; ItemPrice simply starts at the parsed source
            // price.
            SourcePrice = decimal.Parse(item_price);
            ItemPrice = SourcePrice;
        }
        /// <summary>
        /// 商品会员价格
        /// </summary>
        /// <param name="SaleWay"></param>
        public void GetVipPrice(string SaleWay)
        {
            //商品会员价格
            BitItemPriceRequest4 request = new BitItemPriceRequest4();
            // The request carries the same branch, barcodes and unit factor used for SourcePrice,
            // and sends SourcePrice as sale_price.
            request.branch_id = BranchId;
            request.item_id = ItemId;  //这个ID一定有值
            request.item_subno1 = ItemSubNo1;
            request.item_subno2 = ItemSubNo2;
            request.sale_price = SourcePrice.ToString();
            request.unit_factor = UnitFactor;
            // The VIP price lookup runs before the branch below, even for sale ways that don't use
            // it. The branch then depends on whether ItemPrice is strictly above MinSalePrice.
            BitItemPrice4 ItemVipPrice = _saleOrderDI.GetVipPrice(request);
            //如果现价大于商品最低零售价
            if (ItemPrice > this.MinSalePrice)
            {
                //根据会员折扣
                switch (SaleWay)
                {
                    // Sale way "0" discounts the current price but never below the minimum. With
                    // ItemPrice 10, VipDiscount 0.8 and MinSalePrice 9, the product 8 is below 9,
                    // so VipPrice becomes 9.
                    case "0":
                        //现价*会员折扣
                        VipPrice = ItemPrice * VipDiscount < MinSalePrice ? MinSalePrice : ItemPrice * VipDiscount;
                        break;
                    // Sale ways "1" to "3" take the matching tier from the lookup unchanged, with
                    // no minimum-price comparison.
                    case "1":
                        VipPrice = ItemVipPrice.vip_price1;
                        break;
                    case "2":
                        VipPrice = ItemVipPrice.vip_price2;
                        break;
                    case "3":
                        VipPrice = ItemVipPrice.vip_price3;
                        break;
                    // Any other sale way, including null, leaves the VIP price equal to ItemPrice.
                    default:
                        VipPrice = ItemPrice;
                        break;
                }
            }
            else
            {
                //根据会员折扣
                switch (SaleWay)
                {
                    // At or below the minimum price, sale way "0" gives no discount: ItemPrice 9
                    // with MinSalePrice 9 yields VipPrice 9. The tiers and the default case behave
                    // as in the upper branch.
                    case "0":
                        VipPrice = ItemPrice;
                        break;
                    case "1":
                        VipPrice = ItemVipPrice.vip_price1;
                        break;
                    case "2":
                        VipPrice = ItemVipPrice.vip_price2;
                        break;
                    case "3":
                        VipPrice = ItemVipPrice.vip_price3;
                        break;
                    default:
                        VipPrice = ItemPrice;
                        break;
                }
            }
        }
    }
}
