/*
 * Prices one retail item against an in-memory table of promotion rows, and returns the rows that
 * match basket-level offers. The constructor and RefreshCache read that table from CacheHelper
 * under the key "PromotionTable", and every lookup method filters the same DataTable, so new
 * promotions are seen only after a refresh. GetItemPricebyPromotion is the main path. It takes the
 * member price from ItemDAO and asks GetItemPC and GetItemPS for candidate prices, which may split
 * the quantity into a promotional line and a regular line. It then tries the brand, category and
 * supplier lookups on lines that still have no sheet id, and finally applies the member price cap
 * and the item's minimum retail price floor. The remaining public methods return copies of
 * matching rows, which the caller evaluates against the basket.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using LordaTec.Model;
using LordaTec.DAO;
using LordaTec.CommonUtil;
using Selrolio.Lib.Helper;

namespace LordaTec.BLL
{
    /// <summary>
    /// Keeps no state between calls apart from the promotion table reference and the helper objects
    /// set in the constructor. Each pricing call reads the table again and recomputes everything
    /// from the passed member and item.
    /// </summary>
    public class PromotionBLL 
    {
        /// <summary>
        /// 系统设置（会员）
        /// </summary>
        private SysSettingBLL _sysBll = null;

        /// <summary>
        /// Used to check how many times a member has joined a promotion, and how much of an item
        /// the member has already bought, when a matched row carries per-day or per-month limits.
        /// </summary>
        private VipDao _vipDao = null;

        /// <summary>
        /// 日志对象
        /// </summary>
        private SysLogChannel _custBr = null;

        /// <summary>
        /// Snapshot of the cached promotion rows, shared by every lookup method in this class. Each
        /// method dereferences it directly, so it must hold a table before any lookup is called.
        /// </summary>
        private DataTable _promotionTable = null;

        /// <summary>
        /// Takes the shared settings and member data objects from ObjectFactoryHelper using the
        /// same log channel, then loads the promotion table once from the cache.
        /// </summary>
        public PromotionBLL(SysLogChannel custBr)
        {
            _custBr = custBr;
            _sysBll = ObjectFactoryHelper<SysSettingBLL>.GetInstrance(custBr);
            _vipDao = ObjectFactoryHelper<VipDao>.GetInstrance(custBr);
            _promotionTable = CacheHelper.Get<DataTable>(_custBr, "PromotionTable");
        }


        /// <summary>
        /// Replaces the table reference with whatever the cache holds now. Until this runs, an
        /// existing instance keeps pricing against the rows it loaded earlier.
        /// </summary>
        public void RefreshCache()
        {
            _promotionTable = CacheHelper.Get<DataTable>(_custBr, "PromotionTable");
        }

        /// <summary>
        /// Returns one price line, or two when a limited promotion covers only part of the
        /// quantity. Quantities are taken as absolute values, so a negative return quantity is
        /// priced the same way as a sale. Every candidate price counts only when it is above 0, and
        /// a candidate replaces the current price only when it is lower, or for the PS price, lower
        /// or equal.
        /// </summary>
        public List<ItemrecordModel> GetItemPricebyPromotion(string BranchId, Vip mainVip, Item itemObj, bool openYs)
        {
            List<ItemrecordModel> itemPriceList = new List<ItemrecordModel>();
            bool isVipPrice = false;
            // Only the member price lookup receives this copy; the promotion lookups below still
            // receive mainVip, so a member can lose the member price and still get member
            // promotions.
            Vip mainVipTemp = mainVip;//R5.15会员优惠退货用到

            // The balance rule applies only to a member with a non-empty Id.
            if (mainVip != null && BaseUtil.VarToStr(mainVip.Id) != "")
            {
                SysSetting nodiscount = _sysBll.GetSysSettingById("Retail_Balance_NoDiscount");
                // Example: with "Retail_Balance_NoDiscount" set to "1", a minimum of 100 and a
                // balance of 80, mainVipTemp becomes null, so GetVIPPrice prices the item as for a
                // non-member.
                if (nodiscount != null && nodiscount.Value == "1")                   
                {
                    SysSetting balanceMin = _sysBll.GetSysSettingById("Retail_Balance_Min");
                    // An empty setting value counts as 0, so any balance that is not negative
                    // passes the check.
                    double minBalance = BaseUtil.VarToStr(balanceMin.Value) == "" ? 0 : Convert.ToDouble(balanceMin.Value);
                    if (minBalance > mainVip.Balance)
                        mainVipTemp = null;
                }
            }
            // R5.7 过滤会员价格：原VipPrice
            double itemPrice = new ItemDAO(_custBr).GetVIPPrice(BranchId, mainVipTemp, itemObj, openYs, ref isVipPrice);
            // From here on, itemPrice holds the member price, and later steps treat it as a usable
            // price only when it is above 0. Pc_Price stays 0 unless GetItemPC finds a qualifying
            // row.
            double Pc_Price = 0;
            bool isCustomLimit = false;
            // R5.7 会员优惠（pc）：原MinVipPr
            string Item_PC = GetItemPC(BranchId, mainVip, itemObj, itemPrice, ref Pc_Price, ref isCustomLimit, openYs);
            // The count check runs only when a PC sheet was found and GetItemPC marked it as
            // counted per member. If GetVipDayMonthRetailTimes returns false, the price is zeroed,
            // which removes the offer, because every later comparison requires a price above 0.
            if (!string.IsNullOrEmpty(Item_PC) & isCustomLimit)//R5.16购买限制
            {
                bool flag = _vipDao.GetVipDayMonthRetailTimes(mainVip.Id, Item_PC, BranchId);
                if (!flag) Pc_Price = 0;
            }
            // These values are written by GetItemPS only when it finds a row; otherwise they keep
            // the zeros set here, and Item_PS stays empty.
            double Ps_Count = 0; double Ps_Price = 0;
            double VipDayLimitNum = 0, VipMonthLimitNum = 0;
            double PromotionIntegral = 0;
            bool isLimitPS = false;
            // R5.7 限时打折（ps）：原MinSG
            string Item_PS = GetItemPS(BranchId, mainVip, itemObj, itemPrice, ref Ps_Count, ref Ps_Price, ref VipDayLimitNum, ref VipMonthLimitNum, ref PromotionIntegral,ref isLimitPS, openYs);

            // The same participation check as for PC, applied to the PS sheet.
            if (!string.IsNullOrEmpty(Item_PS) & isLimitPS)//R5.16购买限制
            {
                bool flag = _vipDao.GetVipDayMonthRetailTimes(mainVip.Id, Item_PS, BranchId);
                if (!flag) Ps_Price = 0;
            }
            //商品每月每天会员购买数量限制//R5.15
            if (mainVip != null && !string.IsNullOrEmpty(mainVip.Id) && VipDayLimitNum + VipMonthLimitNum > 0)
            {
                // The per-member quantity caps come from the PS row. Example: a month limit of 10
                // with 8 already bought, a day limit of 3 with 2 bought, and Ps_Count 5 gives
                // min(5, 2) = 2, then min(2, 1) = 1 unit at the PS price.
                double VipDaySellNum = 0, VipMonthSellNum = 0; ;
                _vipDao.GetVipDayMonthRetailNum(itemObj.Id, itemObj.BarCode, mainVip.Id, Item_PS, ref VipDaySellNum, ref VipMonthSellNum);
                //1.限购数量与可买量取小
                if (VipMonthLimitNum > 0)
                {
                    Ps_Count = Math.Min(Ps_Count, VipMonthLimitNum - VipMonthSellNum);
                }
                if (VipDayLimitNum > 0)
                {
                    Ps_Count = Math.Min(Ps_Count, VipDayLimitNum - VipDaySellNum);
                }                
                // Once either cap is used up, the PS offer is dropped entirely, not just reduced,
                // so no split line can be created for it below.
                if (Ps_Count <= 0)
                { 
                    Item_PS = string.Empty;
                    Ps_Count = 0; Ps_Price = 0;
                }
            }
            // The first entry is the base line. It starts at RetailPrice for the full absolute
            // quantity and is later narrowed by the promotion steps.
            ItemrecordModel model = new ItemrecordModel();
            itemPriceList.Add(model);
            itemPriceList.First().IsVipPrice = isVipPrice;
            itemPriceList.First().ItemPrice = itemObj.RetailPrice;
            itemPriceList.First().ItemQuantity = Math.Abs(itemObj.ItemQty);
            itemPriceList.First().PromotionIntegral = PromotionIntegral;

            // A positive member price replaces RetailPrice even when it is higher, so the member
            // price is the starting point for all later comparisons.
            if (itemPrice > 0)//R5.13 会员价格应该优先考虑
            {
                itemPriceList.First().ItemPrice = itemPrice;
            }
            // When the PS row carries a nonzero Integral, every promotion comparison below is
            // skipped. The base line keeps its member or retail price, has its PromotionIntegral
            // cleared, and gets only the minimum price floor.
            bool IsExist = false;
            if (PromotionIntegral == 0)
            {
                IsExist = true;
            }
            else//积分活动价格最低且唯一
            {
                itemPriceList.First().PromotionIntegral = 0;
            }

            if (IsExist)
            {
                // PC applies only when it is strictly lower than the current price. It then stamps
                // its sheet id, which later stops the brand, category and supplier lookups for
                // this line.
                if (itemPriceList.First().ItemPrice > Pc_Price && Pc_Price > 0)
                {
                    itemPriceList.First().ItemPrice = Pc_Price;
                    itemPriceList.First().PromotionSheetId = Item_PC;
                    itemPriceList.First().AllPromotionSheetId = Item_PC;
                }

                // The PS check uses >=, so a PS price equal to the current price, including one
                // already lowered by PC, still replaces it.
                if (itemPriceList.First().ItemPrice >= Ps_Price && Ps_Price > 0)
                {
                    // Example: a quantity of 5 with Ps_Count 2 adds a line of 2 at Ps_Price and
                    // leaves 3 on the base line at its current price. With Ps_Count 0, a line of
                    // quantity 0 is added and the base line keeps all 5.
                    if (Ps_Count < Math.Abs(itemObj.ItemQty))
                    {
                        ItemrecordModel modelB = new ItemrecordModel();
                        modelB.ItemPrice = Ps_Price;
                        modelB.ItemQuantity = Ps_Count;
                        modelB.PromotionSheetId = Item_PS;
                        modelB.AllPromotionSheetId = Item_PS;
                        modelB.PromotionIntegral = PromotionIntegral;
                        itemPriceList.Add(modelB);
                        itemPriceList.First().ItemQuantity = Math.Abs(itemObj.ItemQty) - Ps_Count;

                    }
                    else
                    {
                        // When the PS allowance covers the whole quantity, the base line itself
                        // becomes the PS line and overwrites any PC sheet id.
                        itemPriceList.First().ItemPrice = Ps_Price;                       
                        itemPriceList.First().PromotionSheetId = Item_PS;
                        itemPriceList.First().AllPromotionSheetId = Item_PS;
                    }
                    // Reversing puts the PS line first when a split happened. With a single line
                    // it has no effect.
                    itemPriceList.Reverse();
                }

                // Each line with no sheet id tries brand, then category, then supplier. A lookup
                // stops the later ones only when it actually lowers the price, because only then
                // is PromotionSheetId set. A PS line already has an id and is skipped.
                foreach (ItemrecordModel item in itemPriceList)
                {
                    if (string.IsNullOrEmpty(item.PromotionSheetId))
                    {
                        double Plprice = 0;
                        bool isPlLimit = false;
                        // Plprice must be reset to 0 for each line, because the lookup leaves it
                        // untouched when nothing matches or when the item is excluded from the
                        // sheet.
                        string PLbrand = GetItemPLbrandPrice(BranchId, mainVip, itemObj, itemPrice, ref Plprice, ref isPlLimit, openYs);
                        if (!string.IsNullOrEmpty(PLbrand) & isPlLimit)
                        {
                            bool flag = _vipDao.GetVipDayMonthRetailTimes(mainVip.Id, PLbrand, BranchId);
                            if (!flag) Plprice = 0;
                        }
                        // An excluded item comes back with a sheet id but a price of 0, so this
                        // test fails and the category lookup still runs.
                        if (item.ItemPrice > Plprice && Plprice > 0)
                        {
                            item.ItemPrice = Plprice;
                            item.PromotionSheetId = PLbrand;
                            item.AllPromotionSheetId = PLbrand;
                        }
                    }

                    if (string.IsNullOrEmpty(item.PromotionSheetId))
                    {
                        double PlcategoryPrice = 0;
                        bool isPXLimit = false;
                        // The category lookup picks the most specific category row, chosen by the
                        // length of E_ItemClsId; see GetItemPLcategory.
                        string Item_PLcategory = GetItemPLcategory(BranchId, mainVip, itemObj, itemPrice, ref PlcategoryPrice, ref isPXLimit, openYs);
                        if (!string.IsNullOrEmpty(Item_PLcategory) & isPXLimit)
                        {
                            bool flag = _vipDao.GetVipDayMonthRetailTimes(mainVip.Id, Item_PLcategory, BranchId);
                            if (!flag) PlcategoryPrice = 0;
                        }
                        if (item.ItemPrice > PlcategoryPrice && PlcategoryPrice > 0)
                        {
                            item.ItemPrice = PlcategoryPrice;
                            item.PromotionSheetId = Item_PLcategory;
                            item.AllPromotionSheetId = Item_PLcategory;
                        }
                    }

                    if (string.IsNullOrEmpty(item.PromotionSheetId))
                    {
                        double PlsupplierPrice = 0;
                        bool isPSURPLimit = false;
                        // The supplier lookup is the last member promotion tried for a line that
                        // is still unpromoted.
                        string Item_PLsupplier = GetItemPLsupplier(BranchId, mainVip, itemObj, itemPrice, ref PlsupplierPrice, ref isPSURPLimit, openYs);
                        if (!string.IsNullOrEmpty(Item_PLsupplier) & isPSURPLimit)
                        {
                            bool flag = _vipDao.GetVipDayMonthRetailTimes(mainVip.Id, Item_PLsupplier, BranchId);
                            if (!flag) PlsupplierPrice = 0;
                        }
                        if (item.ItemPrice > PlsupplierPrice && PlsupplierPrice > 0)
                        {
                            item.ItemPrice = PlsupplierPrice;
                            item.PromotionSheetId = Item_PLsupplier;
                            item.AllPromotionSheetId = Item_PLsupplier;
                        }
                    }
                }

                // A positive member price caps every line. A line priced above it drops back to
                // the member price and loses its sheet ids.
                foreach (ItemrecordModel item in itemPriceList)//R5.17会员价格优于所有会员优惠，106会员方案批次85
                {
                    if (item.ItemPrice > itemPrice && itemPrice > 0)
                    {
                        item.ItemPrice = itemPrice;
                        item.PromotionSheetId = "";
                        item.AllPromotionSheetId = "";
                    }
                }
            }
            // This floor runs whether or not the promotion block ran. Example: with a
            // MinRetailPrice of 5, a line at 4.2 becomes 5. The sheet ids are kept, so the line
            // still records which promotion applied.
            foreach (ItemrecordModel item in itemPriceList)
            {
                //R5.17在这处理以正的价格为准 比如百货优惠价格
                if (itemObj.MinRetailPrice > item.ItemPrice && itemObj.MinRetailPrice > 0)
                {
                    item.ItemPrice = itemObj.MinRetailPrice;
                }
            }
            return itemPriceList;
        }

        /// <summary>
        /// 限时打折（ps）配置
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="itemID">商品ID</param>
        /// <param name="itemPrice">基础价</param>
        /// <returns></returns>
        public double GetItemPS(string BranchId, string itemID, double itemPrice)
        {
            // Returns the PromotionPrice of the newest matching row, ordered by OperDate, or 0
            // when no row matches. Matching checks only PromotionFun, PromotionFlag and the item
            // id. Member class, barcode and time of day play no part.
            double itemPriceTemp = 0;//活动最低价格

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionFun"]) == "6"
                && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0" || BaseUtil.VarToStr(a["PromotionFlag"]) == "2")
                && BaseUtil.VarToStr(a["ItemId"]) == BaseUtil.VarToStr(itemID)).OrderByDescending(a => a["OperDate"]).ToList();

            if (Promotionrows.Count > 0)
            {
                itemPriceTemp = BaseUtil.VarToFloat(Promotionrows.First()["PromotionPrice"]);
            }
            return itemPriceTemp;
        }
        /// <summary>
        /// 限时打折（ps）配置
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="itemID">商品ID</param>
        /// <returns></returns>
        public bool IsExistItemPSDate(string BranchId, string itemID)
        {
            bool Exist = false;
            // Times are compared as HHmm integers. For example, "08:30" becomes 830, "21:00"
            // becomes 2100, and 14:05 now becomes 1405, which lies inside that range, with both
            // ends inclusive. A window whose end is earlier than its start, such as 22:00 to
            // 02:00, matches no time of day.
            Exist = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionFun"]) == "24"
                && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0" || BaseUtil.VarToStr(a["PromotionFlag"]) == "2")
                && BaseUtil.VarToInt(BaseUtil.VarToStr(a["StartTime"]).Replace(":", "")) <= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                && BaseUtil.VarToInt(BaseUtil.VarToStr(a["EndTime"]).Replace(":", "")) >= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                && BaseUtil.VarToStr(a["ItemId"]) == BaseUtil.VarToStr(itemID)).ToList().Count > 0;
            return Exist;
        }
        /// <summary>
        /// 会员优惠（PC）
        /// </summary>
        /// <param name="BranchId">门店ID？</param>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <param name="itemSellPrice"></param>
        /// <param name="itemPrice"></param>
        /// <param name="isLimitVipTimes"></param>
        /// <returns></returns>
        public string GetItemPC(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, ref double itemPrice,ref bool isLimitVipTimes, bool openYs)
        {
            // Returns the Id of the chosen PC row, or an empty string. itemPrice and
            // isLimitVipTimes are written only when a row qualifies, so callers must set them
            // beforehand. itemSellPrice is the member price from the caller, and it is used only
            // in the non-"1" preferential-type branch.
            string VipClsId;
            string strPmethodId = string.Empty;

            // This quick scan of the whole table for PromotionFun 2 or 7 returns early, before the
            // full filter is built.
            List<DataRow> Promotionrows = _promotionTable.AsEnumerable()
                .Where(a => a["PromotionFun"].ToString() == "2" || a["PromotionFun"].ToString() == "7").ToList();
            if (Promotionrows.Count == 0)
            {
                return strPmethodId;
            }
            DateTime nowdate = DateTime.Now;
            VipClsId = string.Empty;
            // Without a member or a member class, VipClsId stays empty. A flag-2 row then matches
            // only an empty VipClsId column, and a flag-1 row matches only a list containing ",,".
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // A row matches by its PromotionModel and PromotionFun pair, by PromotionFlag (0 for
            // any member, 1 for the class found in a comma-wrapped list, 2 for an exact class),
            // and by an equal item Id and barcode. The newest OperDate comes first. For flag 1,
            // the stored list ",A,B," matches class B, but "A,B" does not.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a =>
               ((BaseUtil.VarToStr(a["PromotionModel"]) == "1" && BaseUtil.VarToStr(a["PromotionFun"]) == "2")
               || (BaseUtil.VarToStr(a["PromotionModel"]) == "2" && BaseUtil.VarToStr(a["PromotionFun"]) == "7"))
              && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
              || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
              || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
              && BaseUtil.VarToStr(a["ItemId"]) == BaseUtil.VarToStr(itemObj.Id)
              && BaseUtil.VarToStr(a["Barcode"]) == BaseUtil.VarToStr(itemObj.BarCode)
                ).OrderByDescending(a => a["OperDate"]).ToList();

            // Only the newest row is considered. If its ThresholdQty exceeds the absolute
            // quantity, no PC applies, even when an older row would. For example, a threshold of 3
            // with a quantity of 2 returns an empty id.
            if (rows.Count > 0 && Convert.ToDouble(rows.First()["ThresholdQty"]) <= Math.Abs(itemObj.ItemQty))
            {
                strPmethodId = rows.First()["Id"].ToString();
                string strPDest = rows.First()["PromotionDest"].ToString();
                string discount = rows.First()["Discount"].ToString();
                string PromotionPrice = rows.First()["PromotionPrice"].ToString();
                string VipDiscountFlag = rows.First()["VipDiscountFlag"].ToString();

                if (mainVip != null)
                {
                    string PromotionFlag = rows.First()["PromotionFlag"].ToString().Trim();
                    string VipJoinTimesPreDay = rows.First()["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = rows.First()["VipJoinTimesPreMonth"].ToString().Trim();
                    // Counting is required only for a flag-1 row where day or month times are not
                    // both "0". An empty column text counts as not "0", so it also sets the flag.
                    if (PromotionFlag != "1") isLimitVipTimes = false;
                    else if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0") isLimitVipTimes = false;
                    else isLimitVipTimes = true;
                }
                else
                {
                    isLimitVipTimes = false;
                }

                // The price is PromotionPrice, unless PromotionDest is "1", in which case it
                // becomes RetailPrice times Discount. For example, 20 times 0.8 gives 16.
                itemPrice = Convert.ToDouble(PromotionPrice);
                if (strPDest == "1")
                {
                    itemPrice = itemObj.RetailPrice * Convert.ToDouble(discount);
                }
                // When VipDiscountFlag is "1", the member discount stacks on the promotion price.
                // For preferential type "1", the price is multiplied by getNewDiscount and floored
                // at a positive MinRetailPrice. Otherwise, the member price times Discount
                // replaces the price.
                if (mainVip != null && itemObj != null && VipDiscountFlag == "1")
                {
                    if (mainVip.VipClsMode.PreferentialType == "1")
                    {
                        double retDiscount = new PromotionDao(_custBr).getNewDiscount(mainVip, itemObj,openYs);
                        // The extra discount needs a member class, a positive discount,
                        // POSDiscountFlag "1" and a price still above MinRetailPrice. Example: 16
                        // × 0.9 = 14.4. With a MinRetailPrice of 15, the price becomes 15 instead.
                        if (VipClsId.Length > 0 && retDiscount > 0 && itemObj.POSDiscountFlag == "1" && itemPrice > itemObj.MinRetailPrice)
                        {
                            if (itemObj.MinRetailPrice > itemPrice * retDiscount && itemObj.MinRetailPrice > 0)
                            {
                                itemPrice = itemObj.MinRetailPrice;
                            }
                            else
                            {
                                itemPrice = itemPrice * retDiscount;
                            }
                        }
                    }
                    else
                    {
                        // This branch starts from the member price, not RetailPrice. With a member
                        // price of 0, the result is 0, and the caller then ignores the offer.
                        if (Convert.ToDouble(discount) > 0)
                        {
                            itemPrice = itemSellPrice * Convert.ToDouble(discount);
                        }
                    }
                }

            }
            return strPmethodId;
        }

        /// <summary>
        /// 限时促销（PS）
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <param name="itemSellPrice">基础价</param>
        /// <param name="Ps_Count">可打折数量</param>
        /// <param name="Ps_Price">启促销价</param>
        /// <param name="VipDayLimitNum">每天购买数量</param>
        /// <param name="VipMonthLimitNum">每月购买数量</param>
        /// <param name="PromotionIntegral">手气红包</param>
        /// <returns></returns>
        public string GetItemPS(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, ref double Ps_Count, ref double Ps_Price, ref double VipDayLimitNum, ref double VipMonthLimitNum,
            ref double PromotionIntegral, ref bool isLimitPS, bool openYs)
        {
            // Returns the Id of the chosen PS row, or an empty string. All ref outputs are written
            // only when a row is found. A clearance row, which requires ValuationFlag other than
            // "0" and the current time inside its StartTime to EndTime window, takes priority over
            // the regular rows.
            string VipClsId;
            string item_PS = string.Empty;

            // This quick scan covers both the regular and the clearance PromotionFun codes, so an
            // early return happens only when neither kind exists.
            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().
                Where(a => a["PromotionFun"].ToString() == "1" || a["PromotionFun"].ToString() == "6"
                || a["PromotionFun"].ToString() == "24" || a["PromotionFun"].ToString() == "25").ToList();
            if (Promotionrows.Count == 0)
            {
                return item_PS;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // The regular rows use the same member-class and item Id plus barcode matching as
            // GetItemPC, newest OperDate first, but there is no quantity threshold.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a =>
                ((BaseUtil.VarToStr(a["PromotionModel"]) == "1" && BaseUtil.VarToStr(a["PromotionFun"]) == "1")
                || (BaseUtil.VarToStr(a["PromotionModel"]) == "2" && BaseUtil.VarToStr(a["PromotionFun"]) == "6"))
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
              && BaseUtil.VarToStr(a["ItemId"]) == BaseUtil.VarToStr(itemObj.Id)
              && BaseUtil.VarToStr(a["Barcode"]) == BaseUtil.VarToStr(itemObj.BarCode)
                ).OrderByDescending(a => a["OperDate"]).ToList();

            //清仓优惠配置
            if (itemObj.ValuationFlag != "0")//清仓优惠
            {
                // The clearance rows are matched like the regular ones, plus an inclusive HHmm
                // time window. They replace the regular list only when at least one matches;
                // otherwise the regular rows stay in use.
                List<DataRow> clearrows = _promotionTable.AsEnumerable().Where(a => (BaseUtil.VarToStr(a["PromotionModel"]) == "1" && BaseUtil.VarToStr(a["PromotionFun"]) == "25"
                   || BaseUtil.VarToStr(a["PromotionModel"]) == "2" && BaseUtil.VarToStr(a["PromotionFun"]) == "24")
                   && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
                   && BaseUtil.VarToInt(BaseUtil.VarToStr(a["StartTime"]).Replace(":", "")) <= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                    && BaseUtil.VarToInt(BaseUtil.VarToStr(a["EndTime"]).Replace(":", "")) >= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                   && BaseUtil.VarToStr(a["ItemId"]) == BaseUtil.VarToStr(itemObj.Id)
                   && BaseUtil.VarToStr(a["Barcode"]) == BaseUtil.VarToStr(itemObj.BarCode)).OrderByDescending(a => a["OperDate"]).ToList();
                if (clearrows.Count > 0)
                {
                    rows = clearrows;
                }
            }
            if (rows.Count > 0)
            {
                item_PS = rows.First()["Id"].ToString();
                string strPDest = rows.First()["PromotionDest"].ToString();
                string discount = rows.First()["Discount"].ToString();
                string PromotionPrice = rows.First()["PromotionPrice"].ToString();
                double limitQty = Convert.ToDouble(rows.First()["limitQty"].ToString());//特价商品限量控制
                // An overall limit of 0 or less is treated as 1000000. The remaining overall
                // quantity is that limit minus ActualQty, clamped at 0. For example, 50 − 47
                // leaves 3.
                double OverAlllimitQty = Convert.ToDouble(rows.First()["OverAlllimitQty"].ToString()) <= 0 ? 1000000 : Convert.ToDouble(rows.First()["OverAlllimitQty"].ToString());
                double ActualQty = Convert.ToDouble(rows.First()["ActualQty"].ToString());
                double alllimitQty = Convert.ToDouble(OverAlllimitQty - ActualQty) < 0 ? 0 : Convert.ToDouble(OverAlllimitQty - ActualQty);
                string VipDiscountFlag = rows.First()["VipDiscountFlag"].ToString();

                // For PS rows, ThresholdQty is read as the per-day member quantity limit,
                // ApportionPrice as the per-month limit, and Integral as PromotionIntegral. The
                // caller uses these values as described.
                VipDayLimitNum = BaseUtil.VarToFloat(rows.First()["ThresholdQty"]);
                VipMonthLimitNum = BaseUtil.VarToFloat(rows.First()["ApportionPrice"]);
                PromotionIntegral = BaseUtil.VarToFloat(rows.First()["Integral"]);
                //R5.16也在这增加
                if (mainVip != null)
                {
                    string PromotionFlag = rows.First()["PromotionFlag"].ToString().Trim();
                    string VipJoinTimesPreDay = rows.First()["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = rows.First()["VipJoinTimesPreMonth"].ToString().Trim();
                    // This applies the same counting rule as GetItemPC. It needs PromotionFlag "1"
                    // and day or month times that are not both "0".
                    if (PromotionFlag != "1") isLimitPS = false;
                    else if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0") isLimitPS = false;
                    else isLimitPS = true;
                }
                else
                {
                    isLimitPS = false;
                }

                // The price is derived and stacked with the member discount exactly as in
                // GetItemPC.
                Ps_Price = Convert.ToDouble(PromotionPrice);
                if (strPDest == "1")
                {
                    Ps_Price = itemObj.RetailPrice * Convert.ToDouble(discount);
                }
                if (mainVip != null && itemObj != null && VipDiscountFlag == "1")
                {
                    if (mainVip.VipClsMode.PreferentialType == "1")
                    {
                        double retDiscount = new PromotionDao(_custBr).getNewDiscount(mainVip, itemObj, openYs);
                        if (VipClsId.Length > 0 && retDiscount > 0 && itemObj.POSDiscountFlag == "1" && Ps_Price > itemObj.MinRetailPrice)
                        {
                            if (itemObj.MinRetailPrice > Ps_Price * retDiscount && itemObj.MinRetailPrice > 0)
                            {
                                Ps_Price = itemObj.MinRetailPrice;
                            }
                            else
                            {
                                Ps_Price = Ps_Price * retDiscount;
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(discount) > 0)
                        {
                            Ps_Price = itemSellPrice * Convert.ToDouble(discount);
                        }
                    }
                }
                // The discounted count is the minimum of the absolute quantity, limitQty and the
                // remaining overall quantity. For example, a quantity of 5, a limit of 3 and 2
                // remaining give 2. A limitQty of 0 gives 0, so the caller creates no PS units.
                Ps_Count = limitQty > Math.Abs(itemObj.ItemQty) ? Math.Abs(itemObj.ItemQty) : limitQty;
                Ps_Count = alllimitQty > Ps_Count ? Ps_Count : alllimitQty;
            }
            return item_PS;
        }

        /// <summary>
        /// 会员优惠（pl）品牌
        /// </summary>
        /// <param name="BranchId">门店ID</param>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <param name="itemSellPrice"></param>
        /// <param name="Plprice"></param>
        /// <param name="isPlLimit"></param>
        /// <returns></returns>
        public string GetItemPLbrandPrice(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, 
            ref double Plprice, ref bool isPlLimit, bool openYs)
        {
            // Returns the Id of the newest brand row whose E_BrandId equals the item's brand, with
            // ties broken by Id descending, or an empty string. Item id and barcode are not
            // compared. Plprice is written only when the item is not excluded from that sheet.
            string VipClsId;
            string itemPL = string.Empty;

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "3"
                || a["PromotionFun"].ToString() == "27"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return itemPL;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Regular brand rows match on PromotionModel "1", the member-class rule and an exact
            // brand id.
            List<DataRow> rows = _promotionTable.AsEnumerable()
                .Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                    && BaseUtil.VarToStr(a["PromotionFun"]) == "3"
                   && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
                   && BaseUtil.VarToStr(a["E_BrandId"]) == BaseUtil.VarToStr(itemObj.ItemBrandId))
                   .OrderByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();
            //清仓优惠配置
            if (itemObj.ValuationFlag != "0")
            {
                // Clearance brand rows, which also need the HHmm window, win over regular rows
                // when ValuationFlag is not "0".
                List<DataRow> clearrows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                    && BaseUtil.VarToStr(a["PromotionFun"]) == "27"
                   && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
                     && BaseUtil.VarToInt(BaseUtil.VarToStr(a["StartTime"]).Replace(":", "")) <= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                    && BaseUtil.VarToInt(BaseUtil.VarToStr(a["EndTime"]).Replace(":", "")) >= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                        && BaseUtil.VarToStr(a["E_BrandId"]) == BaseUtil.VarToStr(itemObj.ItemBrandId))
                   .OrderByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();
                if (clearrows.Count > 0)
                {
                    rows = clearrows;
                }
            }
            if (rows.Count > 0)
            {
                itemPL = rows.First()["Id"].ToString();
                if (mainVip != null)
                {
                    string PromotionFlag = rows.First()["PromotionFlag"].ToString().Trim();
                    string VipJoinTimesPreDay = rows.First()["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = rows.First()["VipJoinTimesPreMonth"].ToString().Trim();
                    // Counting is required only for a flag-1 row where day or month times are not
                    // both "0".
                    if (PromotionFlag != "1") isPlLimit = false;
                    else if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0") isPlLimit = false;
                    else isPlLimit = true;
                }
                else
                {
                    isPlLimit = false;
                }
                // An excluded item returns the sheet id with Plprice left at the caller's 0. The
                // caller then does not apply this sheet and moves on to the category lookup.
                if (new PromotionDao(_custBr).IsInOutsideItems(itemPL, itemObj.Id.Trim(), itemObj.BarCode.Trim()))
                {
                    return itemPL;//R5.17过滤含有排除商品
                }

                // Brand prices always start from RetailPrice times Discount. PromotionPrice and
                // PromotionDest are not read here.
                Plprice = itemObj.RetailPrice * Convert.ToDouble(rows.First()["Discount"].ToString());
                string VipDiscountFlag = rows.First()["VipDiscountFlag"].ToString();
                // The member discount stacks the same way as in GetItemPC when VipDiscountFlag is
                // "1".
                if (mainVip != null && itemObj != null && VipDiscountFlag == "1")
                {
                    if (mainVip.VipClsMode.PreferentialType == "1")
                    {
                        double retDiscount = new PromotionDao(_custBr).getNewDiscount(mainVip, itemObj, openYs);
                        if (VipClsId.Length > 0 && retDiscount > 0 && itemObj.POSDiscountFlag == "1" && Plprice > itemObj.MinRetailPrice)
                        {
                            if (itemObj.MinRetailPrice > Plprice * retDiscount && itemObj.MinRetailPrice > 0)
                            {
                                Plprice = itemObj.MinRetailPrice;
                            }
                            else
                            {
                                Plprice = Plprice * retDiscount;
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(rows.First()["Discount"].ToString()) > 0)
                        {
                            Plprice = itemSellPrice * Convert.ToDouble(rows.First()["Discount"].ToString());
                        }
                    }
                }

            }
            return itemPL;
        }

        /// <summary>
        /// 会员优惠（pl）柜台
        /// </summary>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <param name="itemSellPrice"></param>
        /// <param name="plprice"></param>
        /// <param name="isPXLimit"></param>
        /// <returns></returns>
        public string GetItemPLcategory(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, ref double plprice, ref bool isPXLimit, bool openYs)
        {
            // Returns the Id of the best-matching category row, or an empty string. It uses the
            // same counting flag, exclusion check and price derivation as GetItemPLbrandPrice, but
            // matches on the item's category code instead of its brand.
            string VipClsId;
            string itemPXLm = string.Empty;
            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "4"
                || a["PromotionFun"].ToString() == "26"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return itemPXLm;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // ("," + ItemClsId).Contains("," + E_ItemClsId) matches any row whose code begins a
            // segment of the item's code. Sorting by code length puts the most specific row first.
            // For example, rows "01" and "0102" with item "010203" choose "0102". An empty
            // E_ItemClsId matches every item.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "4"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
               && ("," + itemObj.ItemClsId).Contains("," + BaseUtil.VarToStr(a["E_ItemClsId"])))
               .OrderByDescending(a => BaseUtil.VarToStr(a["E_ItemClsId"]).Length).ThenByDescending(a => a["OperDate"]).ToList();
            //清仓优惠配置
            if (itemObj.ValuationFlag != "0")
            {
                // Clearance category rows use the same prefix match and specificity order plus the
                // HHmm window, and they replace the regular rows when any match.
                List<DataRow> clearrows = _promotionTable.AsEnumerable()
                    .Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1" && BaseUtil.VarToStr(a["PromotionFun"]) == "26"
                   && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
                    && BaseUtil.VarToInt(BaseUtil.VarToStr(a["StartTime"]).Replace(":", "")) <= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                    && BaseUtil.VarToInt(BaseUtil.VarToStr(a["EndTime"]).Replace(":", "")) >= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                   && ("," + itemObj.ItemClsId).Contains("," + BaseUtil.VarToStr(a["E_ItemClsId"]))).OrderByDescending(a => BaseUtil.VarToStr(a["E_ItemClsId"]).Length).ThenByDescending(a => a["OperDate"]).ToList();
                if (clearrows.Count > 0)
                {
                    rows = clearrows;
                }
            }
            if (rows.Count > 0)
            {
                itemPXLm = rows.First()["Id"].ToString();
                if (mainVip != null)
                {
                    string PromotionFlag = rows.First()["PromotionFlag"].ToString().Trim();
                    string VipJoinTimesPreDay = rows.First()["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = rows.First()["VipJoinTimesPreMonth"].ToString().Trim();
                    if (PromotionFlag != "1") isPXLimit = false;
                    else if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0") isPXLimit = false;
                    else isPXLimit = true;
                }
                else
                {
                    isPXLimit = false;
                }
                // Exclusion returns the id with plprice unchanged, which leaves it at 0 as passed
                // by the caller.
                if (new PromotionDao(_custBr).IsInOutsideItems(itemPXLm, itemObj.Id.Trim(), itemObj.BarCode.Trim()))
                {
                    return itemPXLm;//过滤含有排除商品
                }
                // The category price is always RetailPrice times Discount before the optional
                // member discount.
                plprice = itemObj.RetailPrice * Convert.ToDouble(rows.First()["Discount"].ToString());
                string VipDiscountFlag = rows.First()["VipDiscountFlag"].ToString();
                if (mainVip != null && itemObj != null && VipDiscountFlag == "1")
                {
                    if (mainVip.VipClsMode.PreferentialType == "1")
                    {
                        double retDiscount = new PromotionDao(_custBr).getNewDiscount(mainVip, itemObj, openYs);
                        if (VipClsId.Length > 0 && retDiscount > 0 && itemObj.POSDiscountFlag == "1" && plprice > itemObj.MinRetailPrice)
                        {
                            if (itemObj.MinRetailPrice > plprice * retDiscount && itemObj.MinRetailPrice > 0)
                            {
                                plprice = itemObj.MinRetailPrice;
                            }
                            else
                            {
                                plprice = plprice * retDiscount;
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(rows.First()["Discount"].ToString()) > 0)
                        {
                            plprice = itemSellPrice * Convert.ToDouble(rows.First()["Discount"].ToString());
                        }
                    }
                }

            }
            return itemPXLm;
        }

        /// <summary>
        /// 会员优惠（pl）供应商
        /// </summary>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <param name="itemSellPrice"></param>
        /// <param name="plprice"></param>
        /// <param name="isPXLimit"></param>
        /// <returns></returns>
        public string GetItemPLsupplier(string BranchId, Vip mainVip, Item itemObj, double itemSellPrice, ref double plprice, ref bool isPXLimit, bool openYs)
        {
            // Returns the Id of the newest matching supplier row, or an empty string, with the
            // same flag, exclusion and price steps as the brand and category lookups.
            string VipClsId;
            string itemPLlm = string.Empty;

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "51"
                || a["PromotionFun"].ToString() == "52"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return itemPLlm;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // The supplier match uses the same Contains test as category codes but orders by
            // OperDate, not code length. So an E_ItemSupId of "1" also matches supplier "12", and
            // a newer short code can win over an older exact one.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "51"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
               && ("," + itemObj.ItemSupId).Contains("," + BaseUtil.VarToStr(a["E_ItemSupId"]))).OrderByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();

            //清仓优惠配置
            if (itemObj.ValuationFlag != "0")
            {
                // Clearance supplier rows need the HHmm window and take priority when any match.
                List<DataRow> clearrows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                    && BaseUtil.VarToStr(a["PromotionFun"]) == "52"
                   && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
                   || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
                    && BaseUtil.VarToInt(BaseUtil.VarToStr(a["StartTime"]).Replace(":", "")) <= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                    && BaseUtil.VarToInt(BaseUtil.VarToStr(a["EndTime"]).Replace(":", "")) >= BaseUtil.VarToInt(DateTime.Now.ToString("HHmm"))
                   && ("," + itemObj.ItemSupId).Contains("," + BaseUtil.VarToStr(a["E_ItemSupId"]))).OrderByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();
                if (clearrows.Count > 0)
                {
                    rows = clearrows;
                }
            }
            if (rows.Count > 0)
            {
                itemPLlm = rows.First()["Id"].ToString();
                if (mainVip != null)
                {
                    string PromotionFlag = rows.First()["PromotionFlag"].ToString().Trim();
                    string VipJoinTimesPreDay = rows.First()["VipJoinTimesPreDay"].ToString().Trim();
                    string VipJoinTimesPreMonth = rows.First()["VipJoinTimesPreMonth"].ToString().Trim();
                    if (PromotionFlag != "1") isPXLimit = false;
                    else if (VipJoinTimesPreDay == "0" && VipJoinTimesPreMonth == "0") isPXLimit = false;
                    else isPXLimit = true;
                }
                else
                {
                    isPXLimit = false;
                }

                // An excluded item leaves plprice unchanged, so the caller does not apply this
                // sheet.
                if (new PromotionDao(_custBr).IsInOutsideItems(itemPLlm, itemObj.Id.Trim(), itemObj.BarCode.Trim()))
                {
                    return itemPLlm;//过滤排除商品
                }

                // The supplier price is always RetailPrice times Discount before the optional
                // member discount.
                plprice = itemObj.RetailPrice * Convert.ToDouble(rows.First()["Discount"].ToString());
                string VipDiscountFlag = rows.First()["VipDiscountFlag"].ToString();
                if (mainVip != null && itemObj != null && VipDiscountFlag == "1")
                {
                    if (mainVip.VipClsMode.PreferentialType == "1")
                    {
                        double retDiscount = new PromotionDao(_custBr).getNewDiscount(mainVip, itemObj, openYs);
                        if (VipClsId.Length > 0 && retDiscount > 0 && itemObj.POSDiscountFlag == "1" && plprice > itemObj.MinRetailPrice)
                        {
                            if (itemObj.MinRetailPrice > plprice * retDiscount && itemObj.MinRetailPrice > 0)
                            {
                                plprice = itemObj.MinRetailPrice;
                            }
                            else
                            {
                                plprice = plprice * retDiscount;
                            }
                        }
                    }
                    else
                    {
                        if (Convert.ToDouble(rows.First()["Discount"].ToString()) > 0)
                        {
                            plprice = itemSellPrice * Convert.ToDouble(rows.First()["Discount"].ToString());
                        }
                    }
                }
            }
            return itemPLlm;
        }

        /// <summary>
        /// 处理组合促销
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <param name="itemObj"></param>
        /// <returns></returns>
        public DataTable multipleSpecial(string BranchId, Vip mainVip, Item itemObj)
        {
            // Returns every matching row, not just the newest, copied into a new table ordered by
            // newest OperDate. When nothing matches, the result is an empty DataTable with no
            // columns, so callers should check Rows.Count before reading columns.
            string VipClsId;
            DataTable dt = new DataTable();

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "21"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return dt;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Rows must match the item's Id and barcode exactly and pass the same member-class
            // rule as the pricing lookups.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "2"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "21"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId)))
              && BaseUtil.VarToStr(a["ItemId"]) == BaseUtil.VarToStr(itemObj.Id)
              && BaseUtil.VarToStr(a["Barcode"]) == BaseUtil.VarToStr(itemObj.BarCode)
                ).OrderByDescending(a => a["OperDate"]).ToList();

            if (rows.Count > 0)
            {
                // CopyToDataTable builds a new table with the source schema, so changes to the
                // result do not touch the cached rows.
                dt = rows.CopyToDataTable();
            }
            return dt;
        }

        /// <summary>
        /// 处理组合优惠
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip">会员</param>
        /// <returns></returns>
        public DataTable CombinationFavorable(string BranchId, Vip mainVip)
        {
            // Returns all rows for the member class that match the given PromotionModel and
            // PromotionFun, with no item filter, ordered by OperDate and then Id descending. The
            // result is an empty column-less table when none exist.
            string VipClsId;
            DataTable dt = new DataTable();

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "8"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return dt;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Only PromotionFlag and VipClsId limit these rows; any basket-level checks are left
            // to the caller.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "2"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "8"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId))
                )
                ).OrderByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();

            if (rows.Count > 0)
            {
                dt = rows.CopyToDataTable();
            }
            return dt;
        }

        /// <summary>
        /// 处理按品类满款优惠
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip"></param>
        /// <returns></returns>
        public DataTable ClsFullCounDiscount(string BranchId, Vip mainVip)
        {
            // Returns the category full-amount rows for the member class, highest ShresholdAmt
            // first. The basket amount is not checked here, so the caller must compare thresholds
            // itself.
            string VipClsId;
            DataTable dt = new DataTable();

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "23"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return dt;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Sorting by ShresholdAmt first lets a caller take the first row it reaches as the
            // largest threshold.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "23"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId))
                )
                ).OrderByDescending(a => a["ShresholdAmt"]).ThenByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();

            if (rows.Count > 0)
            {
                dt = rows.CopyToDataTable();
            }
            return dt;
        }

        /// <summary>
        /// 处理优惠/优惠券
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip">会员</param>
        /// <param name="money">消费总金额（包含优惠金额）</param>
        /// <param name="_money">消费总金额（不包含优惠金额）</param>
        /// <returns></returns>
        public DataTable FullDiscount(string BranchId, Vip mainVip, double money, double _money)
        {
            // Returns the rows whose threshold the basket reaches, highest ShresholdAmt first.
            // PromotionAmtFlag "1" compares the threshold with money, "0" compares it with _money,
            // and rows with any other flag never match.
            string VipClsId;
            DataTable dt = new DataTable();

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "5"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return dt;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // Example: with a threshold of 100, money of 120 and _money of 90, a flag-"1" row
            // qualifies and a flag-"0" row does not.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "1"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "5"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId))
                ) && ((BaseUtil.VarToStr(a["PromotionAmtFlag"]) == "1" && BaseUtil.VarToFloat(a["ShresholdAmt"]) <= money)
                || (BaseUtil.VarToStr(a["PromotionAmtFlag"]) == "0" && BaseUtil.VarToFloat(a["ShresholdAmt"]) <= _money))
                ).OrderByDescending(a => a["ShresholdAmt"]).ThenByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();

            if (rows.Count > 0)
            {
                dt = rows.CopyToDataTable();
            }
            return dt;
        }

        /// <summary>
        /// 处理品项优惠
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip">会员</param>
        /// <returns></returns>
        public DataTable DestineItemFavorable(string BranchId, Vip mainVip)
        {
            // Returns all rows for the member class with PromotionModel "3" and this PromotionFun,
            // highest ShresholdAmt first. No amount or item check is made here.
            string VipClsId;
            DataTable dt = new DataTable();

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "12"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return dt;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "3"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "12"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId))
                )
                ).OrderByDescending(a => a["ShresholdAmt"]).ThenByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();

            if (rows.Count > 0)
            {
                dt = rows.CopyToDataTable();
            }
            return dt;
        }

        /// <summary>
        /// 满金额自动送活动
        /// </summary>
        /// <param name="BranchId"></param>
        /// <param name="mainVip">会员</param>
        /// <param name="money">消费总金额（包含优惠金额）</param>
        /// <param name="_money">消费总金额（不包含优惠金额）</param>
        /// <returns></returns>
        public DataTable AllFavorable(string BranchId, Vip mainVip, double money, double _money)
        {
            // Like FullDiscount, but for PromotionModel "3" rows. The threshold is compared with
            // money or _money depending on PromotionAmtFlag, and rows are ordered with the highest
            // ShresholdAmt first.
            string VipClsId;
            DataTable dt = new DataTable();

            List<DataRow> Promotionrows = _promotionTable.AsEnumerable().Where(a => a["PromotionFun"].ToString() == "9"
                ).ToList();
            if (Promotionrows.Count == 0)
            {
                return dt;
            }

            DateTime nowdate = DateTime.Now;

            VipClsId = string.Empty;
            if (mainVip != null && mainVip.VipClsMode != null)
            {
                VipClsId = mainVip.VipClsMode.Id;
            }
            // A row with a threshold of 0 always qualifies, because the amount comparison is <=.
            List<DataRow> rows = _promotionTable.AsEnumerable().Where(a => BaseUtil.VarToStr(a["PromotionModel"]) == "3"
                && BaseUtil.VarToStr(a["PromotionFun"]) == "9"
               && (BaseUtil.VarToStr(a["PromotionFlag"]) == "0"
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "1" && BaseUtil.VarToStr(a["VipClsId"]).Contains("," + VipClsId + ","))
               || (BaseUtil.VarToStr(a["PromotionFlag"]) == "2" && BaseUtil.VarToStr(a["VipClsId"]) == BaseUtil.VarToStr(VipClsId))
                ) && ((BaseUtil.VarToStr(a["PromotionAmtFlag"]) == "1" && BaseUtil.VarToFloat(a["ShresholdAmt"]) <= money)
                || (BaseUtil.VarToStr(a["PromotionAmtFlag"]) == "0" && BaseUtil.VarToFloat(a["ShresholdAmt"]) <= _money))
                ).OrderByDescending(a => a["ShresholdAmt"]).ThenByDescending(a => a["OperDate"]).ThenByDescending(a => a["Id"]).ToList();

            if (rows.Count > 0)
            {
                dt = rows.CopyToDataTable();
            }
            return dt;
        }

        /// <summary>
        /// 判断排除的
        /// </summary>
        /// <param name="sheetId">促销单号</param>
        /// <param name="itemId">商品编码</param>
        /// <param name="barcode">条码编码</param>
        /// <returns></returns>
        public bool IsInOutsideItems(string sheetId, string itemId,string barcode)
        {            
            // Creates a new PromotionDao for each call and returns its answer unchanged, matching
            // the exclusion check used inside the brand, category and supplier lookups.
            return new PromotionDao(_custBr).IsInOutsideItems(sheetId, itemId, barcode);
        }
    }
}
