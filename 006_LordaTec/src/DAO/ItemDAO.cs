/*
 * Reads product master data and member prices for a store by building SQL text and running it
 * through the `_pdaDI` query object created in the constructor. Caller values are spliced into
 * single-quoted literals after `EscapeSql` doubles their quotes, and `QuoteSqlList` turns
 * comma-separated barcode strings into quoted `IN` lists. `SelectItem` returns filtered item rows
 * with branch price overrides. `GetExactItem` and `GetExactItemByBarCodeStr` resolve barcodes
 * across the item, extra-barcode and barcode-unit tables, and their `IsItemBarcodeUnit` flag later
 * tells `GetVIPPrice` which price tables to read. The list lookups return an empty list, and
 * `SelectItemBarcodeUnit` returns null, when the query yields no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.Lib.Helper;
using Selrolio.DI.PDA;
using System.Data;

namespace LordaTec.DAO
{
    public class ItemDAO
    {
        /// <summary>
        /// Query executor obtained from the factory in the constructor; every method calls
        /// `QueryData` with `isSqlText: true` and reads only `Tables[0]` of the result.
        /// </summary>
        private PDADI _pdaDI = null;

        /// <summary>
        /// Kept so that `GetVIPPrice` can hand the same channel to `ItemClsDao` when it builds the
        /// category chain.
        /// </summary>
        private SysLogChannel _custBr = null;
        public ItemDAO(SysLogChannel custBr)
        {
            _custBr = custBr;
            _pdaDI = ObjectFactoryHelper<PDADI>.GetInstrance(custBr);
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal: it's becomes
        /// it''s. Null stays null, and concatenating null yields empty text, so a null argument
        /// ends up as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns "a, 'b''c' ,d" into 'a','b''c','d'. Each comma part is trimmed and loses one pair
        /// of surrounding quotes, and its doubled quotes are undone before it is re-escaped, so
        /// pre-quoted and bare input give the same result. Null or empty input yields a single ''
        /// entry, empty parts between commas also become '', and duplicates are kept.
        /// </summary>
        private static string QuoteSqlList(string list)
        {
            List<string> values = new List<string>();
            foreach (string part in (list ?? string.Empty).Split(','))
            {
                string value = part.Trim();
                // The length check keeps a lone quote from being read as an opening and closing
                // pair; such a part is escaped as data instead, giving ''''.
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    // Quotes are unescaped here because `EscapeSql` doubles them again next;
                    // without this step b''c would come out as b''''c.
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }
                values.Add("'" + EscapeSql(value) + "'");
            }
            return string.Join(",", values.ToArray());
        }

        /// <summary>
        /// 选择货品档案
        /// </summary>
        /// <param name="branchId">门店编码</param>
        /// <param name="itemid">商品编码</param>
        /// <param name="ItemBarCode">商品条码</param>
        /// <param name="IsSearchManagescope">搜索标志</param>
        /// <param name="itemName">商品名称</param>
        /// <param name="itemBarCodeStr">条码字符串</param>
        /// <returns>订货商品档案集合</returns>
        public List<LordaTec.Model.Item> SelectItem(string branchId, string itemid = "", string ItemBarCode = "", bool IsSearchManagescope = true, string itemName = "", string itemBarCodeStr = "", bool ContainChildItem = false, bool isYsJustByBarcode = false)
        {
            // The base query drops items flagged obsolete ('1'). The inner join on unit excludes
            // items whose unit row is missing. The branch join supplies overrides: `BranchPrice`
            // is 0 when there is no branch row, while `RetailPrice` and `Vipprice` fall back to
            // the item's own values. `ValuationFlag` is taken from the parent item whenever
            // `ParentId` is set.
            List<LordaTec.Model.Item> toReturn = new List<LordaTec.Model.Item>();
         string sql = string.Format(@"     SELECT a.Id
	                                                   ,a.Name
	                                                   ,A.Barcode
                                                       ,A.SubName
	                                                   ,A.ItemBrandId
	                                                   ,A.ItemClsId
                                                       ,A.SupplierId as ItemSupId
	                                                   ,A.MinRetailPrice
	                                                   ,A.POSBargainingFlag
	                                                   ,A.ItemStatus
	                                                   ,A.POSDiscountFlag
                                                       ,A.POSVipDiscountFlag
	                                                   ,A.POSPresentFlag
                                                       ,A.POSSalesFlag
                                                       ,(case isnull(a.ParentId,'')     
                                                         when '' then ValuationFlag 
                                                                 else (select ValuationFlag from item where Id=(a.ParentId))  
                                                         end ) ValuationFlag 
	                                                   ,A.UnitId
                                                       ,unit.name UnitName
                                                       ,isnull(B.retailprice,0) as BranchPrice 
	                                                   ,isnull(B.RetailPrice,A.RetailPrice) AS RetailPrice
                                                       ,isnull(B.Vipprice,A.Vipprice) AS Vipprice
                                                       ,A.IntegralFlag
                                                       ,A.Size
                                                       ,A.DeliveryUnitFactor
                                                       ,A.PurchasePrice
                                                       ,A.ParentId
                                                       ,A.DisplayObsoleteFlag
                                                       ,C.Name as ItemClsName
                                                       ,d.Name as ItemBrandName
	   	                                          FROM Item A
                                             inner join unit on A.unitid = unit.id    
		                                     LEFT JOIN ItemBranch B ON A.Id=B.ItemId and b.BranchId='{0}'    
                                             left join ItemCls C on a.ItemClsId = c.Id
		                                     left join ItemBrand D  on  a.ItemBrandId  = d.Id
                                                WHERE isnull(A.DisplayObsoleteFlag,'') !='1'", EscapeSql(branchId));
            // Only the first non-empty value among `itemid`, `ItemBarCode` and `itemBarCodeStr`
            // filters the rows; `itemName` is added on top of it. With no filters, every
            // non-obsolete item is returned.
            if (!string.IsNullOrEmpty(itemid))
            {
                // The parentheses keep the child OR inside the filter so the obsolete check still
                // applies. With itemid 100 and `ContainChildItem` set, this adds AND (A.id='100'
                // or A.Id in (select Id from Item where ParentId='100')).
                sql += " AND (A.id ='" + EscapeSql(itemid.Trim()) + "' " + (ContainChildItem ? " or A.Id in (select Id from Item where ParentId ='" + EscapeSql(itemid.Trim()) + "' )" : "") + ") ";
            }
            else if (!string.IsNullOrEmpty(ItemBarCode))
            {
                sql += " AND A.Barcode ='" + EscapeSql(ItemBarCode.Trim()) + "' ";
            }
            else if (!string.IsNullOrEmpty(itemBarCodeStr))
            {
                // The barcode string is a comma list handled by `QuoteSqlList`, so it may arrive
                // with or without quotes around each code.
                sql += " AND A.Barcode in (" + QuoteSqlList(itemBarCodeStr.Trim()) + ") ";
            }
            if (!string.IsNullOrEmpty(itemName))
            {
                sql += " AND A.Name ='" + EscapeSql(itemName.Trim()) + "' ";
            }

            DataTable dt = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];
            // One model per row. `Id` is trimmed, `POSVipDiscountFlag` is true only for the text
            // "1", and `UnitFactor` is set to 1 for every row.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    toReturn.Add(new LordaTec.Model.Item
                    {
                        Id = dt.Rows[i]["Id"].ToString().Trim(),
                        ItemName = dt.Rows[i]["Name"].ToString(),
                        BarCode = dt.Rows[i]["Barcode"].ToString(),
                        SubName = dt.Rows[i]["SubName"].ToString(),
                        ItemBrandId = dt.Rows[i]["ItemBrandId"].ToString(),
                        ItemClsId = dt.Rows[i]["ItemClsId"].ToString(),
                        ItemSupId = dt.Rows[i]["ItemSupId"].ToString(),
                        MinRetailPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[i]["MinRetailPrice"].ToString()),
                        POSBargainingFlag = dt.Rows[i]["POSBargainingFlag"].ToString(),
                        ItemStatus = dt.Rows[i]["ItemStatus"].ToString(),
                        POSDiscountFlag = dt.Rows[i]["POSDiscountFlag"].ToString(),
                        POSVipDiscountFlag = CommonUtil.BaseUtil.VarToStr(dt.Rows[i]["POSVipDiscountFlag"]).ToString() == "1" ? true : false,
                        POSPresentFlag = dt.Rows[i]["POSPresentFlag"].ToString(),
                        POSSalesFlag = dt.Rows[i]["POSSalesFlag"].ToString(),
                        ValuationFlag = dt.Rows[i]["ValuationFlag"].ToString(),
                        UnitId = dt.Rows[i]["UnitId"].ToString(),
                        BranchPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[i]["BranchPrice"].ToString()),
                        RetailPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[i]["RetailPrice"].ToString()),
                        ViplPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[i]["Vipprice"].ToString()),
                        UnitName = dt.Rows[i]["UnitName"].ToString(),
                        IntegralFlag = dt.Rows[i]["IntegralFlag"].ToString(),
                        ItemSize = dt.Rows[i]["Size"].ToString(),
                        DeliverySize = dt.Rows[i]["DeliveryUnitFactor"].ToString(),
                        PurchasePrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[i]["PurchasePrice"].ToString()),
                        ParentId = dt.Rows[i]["ParentId"].ToString(),
                        DisplayObsoleteFlag = dt.Rows[i]["DisplayObsoleteFlag"].ToString(),
                        ItemClsName = dt.Rows[i]["ItemClsName"].ToString(),
                        ItemBrandName = dt.Rows[i]["ItemBrandName"].ToString(),
                        UnitFactor = 1
                    });
                }
            }

            // Empty when the filters match nothing.
            return toReturn;
        }
        /// <summary>
        /// 选择货品档案(精确获取)
        /// </summary>
        /// <param name="ItemId">商品条码</param>  
        /// <returns>订货商品档案集合</returns>
        public List<LordaTec.Model.Item> GetExactItem(string ItemId)
        {
            // The parameter is compared with the `Barcode` column, not an item id. The union
            // gathers each item's own barcode, its extra barcodes from `ItemBarcode` (carrying the
            // parent item's unit and name) and packaging barcodes from `ItemBarcodeUnit`. Only the
            // last source is marked `IsItemBarcodeUnit` '1'. Union all keeps duplicates, so a
            // barcode present in several sources yields several rows.
            List<LordaTec.Model.Item> toReturn = new List<LordaTec.Model.Item>();
            string sql = string.Format(@" SELECT a.ItemId as ItemId ,
                                                    a.Barcode as Barcode,
                                                    a.UnitId as UnitId,
                                                    a.ItemName as ItemName,
                                                    a.IsItemBarcodeUnit as IsItemBarcodeUnit
                                               FROM 
                                            ((select Id ItemId, Barcode, '1' UnitFactor,UnitId,name ItemName,'0' as IsItemBarcodeUnit from Item)
		                                    union all
		                                    (select a.ItemId, a.Barcode, '1' UnitFactor, b.UnitId,b.name ItemName,'0' as IsItemBarcodeUnit from ItemBarcode a inner join item b on a.ItemId=b.Id)
		                                    union all
		                                    (select ItemId,a.Barcode, a.UnitFactor,a.UnitId,b.name ItemName,'1' as IsItemBarcodeUnit from ItemBarcodeUnit a inner join item b on a.ItemId=b.Id )) a
		                                      WHERE a.Barcode = '{0}'  ", EscapeSql(ItemId));

            DataTable dt = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // `GetVIPPrice` branches on `IsItemBarcodeUnit` to choose between item-level
                    // and barcode-unit-level prices.
                    toReturn.Add(new LordaTec.Model.Item
                    {
                        Id = dt.Rows[i]["ItemId"].ToString().Trim(),
                        ItemName = dt.Rows[i]["ItemName"].ToString(),
                        BarCode = dt.Rows[i]["Barcode"].ToString(),
                        IsItemBarcodeUnit = dt.Rows[i]["IsItemBarcodeUnit"].ToString() == "1" ? true : false
                    });
                }
            }

            return toReturn;
        }
        /// <summary>
        /// 选择货品档案(精确获取)
        /// </summary>
        /// <param name="BarCodeStr">条码字符串</param>  
        /// <returns>订货商品档案集合</returns>
        public List<LordaTec.Model.Item> GetExactItemByBarCodeStr(string BarCodeStr)
        {
            // Same three-source barcode union as `GetExactItem`, but it matches a whole comma list
            // at once; empty input becomes IN ('') and matches only rows with an empty barcode.
            List<LordaTec.Model.Item> toReturn = new List<LordaTec.Model.Item>();
            string sql = string.Format(@" SELECT a.ItemId as ItemId ,
                                                    a.Barcode as Barcode,
                                                    a.UnitId as UnitId,
                                                    a.ItemName as ItemName,
                                                    a.IsItemBarcodeUnit as IsItemBarcodeUnit
                                               FROM 
                                            ((select Id ItemId, Barcode, '1' UnitFactor,UnitId,name ItemName,'0' as IsItemBarcodeUnit from Item)
		                                    union all
		                                    (select a.ItemId, a.Barcode, '1' UnitFactor, b.UnitId,b.name ItemName,'0' as IsItemBarcodeUnit from ItemBarcode a inner join item b on a.ItemId=b.Id)
		                                    union all
		                                    (select ItemId,a.Barcode, a.UnitFactor,a.UnitId,b.name ItemName,'1' as IsItemBarcodeUnit from ItemBarcodeUnit a inner join item b on a.ItemId=b.Id )) a
		                                      WHERE a.Barcode in ({0})  ", QuoteSqlList(BarCodeStr));

            DataTable dt = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Same mapping as `GetExactItem`: trimmed item id, name, barcode and the unit
                    // flag.
                    toReturn.Add(new LordaTec.Model.Item
                    {
                        Id = dt.Rows[i]["ItemId"].ToString().Trim(),
                        ItemName = dt.Rows[i]["ItemName"].ToString(),
                        BarCode = dt.Rows[i]["Barcode"].ToString(),
                        IsItemBarcodeUnit = dt.Rows[i]["IsItemBarcodeUnit"].ToString() == "1" ? true : false
                    });
                }
            }
            return toReturn;
        }
        /// <summary>
        /// 判断商品是否在经营范围内
        /// </summary>
        /// <param name="ItemId"></param>
        /// <returns></returns>
        public bool IsExistsManagescope(string ItemId, string Managescope)
        {
            // The first parameter is matched against barcodes from `Item` and `ItemBarcodeUnit`,
            // then joined to the scope entries through the owning item id. Barcodes held only in
            // `ItemBarcode` are not searched.
            bool Flag = false;
            string sql = string.Format(@" select 1 
                                            from BranchManageScopeEntry bse
				                      inner join
				                                ( select Id,Barcode from Item
						                                union all
				                                 select ItemId,Barcode from ItemBarcodeUnit
				                                ) i on bse.ItemId=i.Id
				                          where bse.ScopeId='{0}' and i.Barcode='{1}' ",
                                          EscapeSql(Managescope), EscapeSql(ItemId));
            // Only the row count matters; one or more matching rows gives true.
            object obj = _pdaDI.QueryData(sql, isSqlText: true).Tables[0].Rows.Count;
            Flag = CommonUtil.BaseUtil.VarToInt(obj) < 1 ? false : true;

            return Flag;
        }

        public LordaTec.Model.ItemBarcodeUnit SelectItemBarcodeUnit(string barcode, string branchId)
        {
            // Looks up a packaging barcode. Branch overrides come from `ItemBarcodeUnitBranch`,
            // matched on item, barcode and branch together, and `BranchPrice` is 0 without one.
            // The inner join on unit drops barcodes whose unit is missing.
            LordaTec.Model.ItemBarcodeUnit toReturn = null;
            string sql = string.Format(@" select ItemBarcodeUnit.ItemId,ItemBarcodeUnit.Barcode as Barcode,ItemBarcodeUnit.unitId ,BarcodeName,Unitfactor,
                                             isnull(ItemBarcodeUnitBranch.retailprice,0) as BranchPrice, 
	                                         isnull(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice,
                                             ItemBarcodeUnit.MinRetailPrice,
                                             isnull(ItemBarcodeUnitBranch.VipPrice,ItemBarcodeUnit.VipPrice) AS VipPrice,
                                             isnull(ItemBarcodeUnitBranch.VipPrice2,ItemBarcodeUnit.VipPrice2) AS VipPrice2,
                                             isnull(ItemBarcodeUnitBranch.VipPrice3,ItemBarcodeUnit.VipPrice3) AS VipPrice3,
                                             isnull(ItemBarcodeUnitBranch.VipPrice4,ItemBarcodeUnit.VipPrice4) AS VipPrice4,
                                             isnull(ItemBarcodeUnitBranch.VipPrice5,ItemBarcodeUnit.VipPrice5) AS VipPrice5,
                                             unit.Name as unitName,ItemBarcodeUnit.IntegralFlag
                                        from ItemBarcodeUnit 
                                  inner join unit on ItemBarcodeUnit.unitid = unit.id
                                   left join ItemBarcodeUnitBranch on ItemBarcodeUnitBranch.itemId =ItemBarcodeUnit.ItemId and ItemBarcodeUnitBranch.Barcode =ItemBarcodeUnit.Barcode and ItemBarcodeUnitBranch.BranchId='{1}' 
                                       where ItemBarcodeUnit.Barcode ='{0}' ", EscapeSql(barcode), EscapeSql(branchId));

            DataTable dt = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first row is read if the barcode matches several; null is returned when
                // none match.
                toReturn = new LordaTec.Model.ItemBarcodeUnit();
                toReturn.Id = dt.Rows[0]["ItemId"].ToString();
                toReturn.UnitId = dt.Rows[0]["UnitId"].ToString();
                toReturn.BarCode = CommonUtil.BaseUtil.VarToStr(dt.Rows[0]["Barcode"]);
                toReturn.MinRetailPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["MinRetailPrice"]);
                toReturn.RetailPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["RetailPrice"]);
                toReturn.UnitFactor = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["Unitfactor"]);
                toReturn.VipPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["VipPrice"]);
                toReturn.VipPrice2 = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["VipPrice2"]);
                toReturn.VipPrice3 = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["VipPrice3"]);
                toReturn.VipPrice4 = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["VipPrice4"]);
                toReturn.VipPrice5 = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["VipPrice5"]);
                toReturn.UnitName = dt.Rows[0]["unitName"].ToString();
                toReturn.BarCodeName = dt.Rows[0]["BarcodeName"].ToString();
                toReturn.BranchPrice = CommonUtil.BaseUtil.VarToFloat(dt.Rows[0]["BranchPrice"]);
                toReturn.IntegralFlag = dt.Rows[0]["IntegralFlag"].ToString();
            }
            return toReturn;
        }

        /// <summary>
        /// 获取会员最低价
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="branchId"></param>
        /// <returns></returns>
        public double GetVIPPrice(string BranchId, LordaTec.Model.Vip mainVip, LordaTec.Model.Item itemObj, bool openYs, ref bool isVipPrice)
        {
            // Returns 0.0 if a member applies but the price query finds no row. `isVipPrice` is
            // only ever set to true here, so the caller's value on entry carries through whenever
            // no member price is used.
            double toReturn = 0.0;

            //没有会员的情况
            if (mainVip == null
                || mainVip.VipClsMode == null
                || (mainVip.VipClsMode.PreferentialType != "0" && itemObj.POSVipDiscountFlag == false))
            {
                //会员参与POS会员折扣 且 有最低零售价的时候取最低零售价
                if (itemObj.MinRetailPrice > itemObj.ItemSellprice && itemObj.MinRetailPrice > 0)
                {
                    return itemObj.MinRetailPrice;
                }
                else
                    return itemObj.ItemSellprice;

            }

            // Working copies of the class mode; `openYs` may overwrite them before they shape the
            // price query.
            string preferentialFlag = string.Empty;//是否优惠1：是，2不是优惠
            string preferentialType = string.Empty;//优惠类型 :0,无， 1, 会员商品价, 2, 分类折扣 ,3, 品牌折扣
            string priceType = string.Empty;//那个价格
            double discount = 1.0;//折扣

            preferentialFlag = mainVip.VipClsMode.PreferentialFlag;
            preferentialType = mainVip.VipClsMode.PreferentialType;
            priceType = mainVip.VipClsMode.PriceType;
            discount = mainVip.VipClsMode.Discount;

            //商品优选的商品走到这里一定是没有按品牌或者分类做折扣的，只能走会员零售价
            if (openYs)
            {
                // Forces the member price to be considered later. `priceType` then feeds the inner
                // SQL CASE, which picks a VipPrice column only for '1', '2' or '3' and otherwise
                // the retail price.
                preferentialFlag = "1";
                if (preferentialType != "1")
                {
                    priceType = CommonUtil.BaseUtil.VarToStr(discount);
                }
                else
                {
                    priceType = "1";
                }
            }

            #region
            // The test reads the mode's own `PreferentialFlag`, not the local copy, so `openYs`
            // alone does not switch on the category or brand discount lookup.
            if (mainVip.VipClsMode.PreferentialFlag == "1" && (preferentialType == "2" || preferentialType == "3"))//分类折扣 或品牌折扣
            {
                if (mainVip.VipClsMode.PreferentialType == "2")//分类折扣
                {
                    // Builds a quoted id list from the category chain returned for the item's
                    // class; an empty chain leaves the class default discount unchanged.
                    List<LordaTec.Model.ItemCls> clsList = new DAO.ItemClsDao(_custBr).GetClsListByChild(itemObj.ItemClsId);
                    string clsIds = "";
                    foreach (LordaTec.Model.ItemCls model in clsList)
                    {
                        clsIds = clsIds + "'" + EscapeSql(model.Id) + "',";

                    }
                    if (clsIds.Length > 0)
                    {
                        // Removes the trailing comma left by the loop.
                        clsIds = clsIds.Substring(0, clsIds.Length - 1);
                        // Sorted descending by id with the first row taken, so among several
                        // matching categories the highest-sorting id wins: of '01' and '0102', the
                        // '0102' discount applies.
                        DataTable disDt = _pdaDI.QueryData("select Discount from VipClsDiscount where VipClsId='" + EscapeSql(mainVip.VipClsMode.Id) + "' and ClsOrBranId in (" + clsIds + ")  order by ClsOrBranId desc", isSqlText: true).Tables[0];
                        if (disDt != null && disDt.Rows.Count > 0)
                            discount = Convert.ToDouble(disDt.Rows[0]["Discount"].ToString());

                    }

                }
                else if (mainVip.VipClsMode.PreferentialType == "3")//品牌折扣
                {
                    // Brand discount is looked up by the item's brand id alone; with no row, the
                    // class default discount stays.
                    DataTable disDt = _pdaDI.QueryData("select Discount from VipClsDiscount where VipClsId='" + EscapeSql(mainVip.VipClsMode.Id) + "' and ClsOrBranId='" + EscapeSql(itemObj.ItemBrandId) + "'", isSqlText: true).Tables[0];
                    if (disDt != null && disDt.Rows.Count > 0)
                        discount = Convert.ToDouble(disDt.Rows[0]["Discount"].ToString());
                }
            }
            string sql = "";
            // Item-level prices come from `Item` with `ItemBranch` overrides keyed by item id;
            // barcode units read `ItemBarcodeUnit` with `ItemBarcodeUnitBranch` overrides keyed by
            // barcode.
            if (!itemObj.IsItemBarcodeUnit)
            {
                // Type '0' picks `VipPrice`, `VipPrice2` or `VipPrice3` by `priceType`, falling
                // back to retail. Types '1' to '3' multiply retail by the discount written in as
                // text, and anything else gives retail. Retail 20, type '2', discount 0.85 yields
                // 17.
                sql = string.Format(@" 
                                SELECT (CASE '{0}' WHEN '0' THEN 
                                                                 CASE '{3}' WHEN '1' THEN T.VipPrice  
								                                       WHEN '2' THEN T.VipPrice2 
								                                       WHEN '3' THEN T.VipPrice3  
								                                       ELSE  T.RetailPrice  END      
                                                   WHEN '1' THEN T.RetailPrice * {4}
                                                   WHEN '2' THEN T.RetailPrice * {4}
                                                   WHEN '3' THEN T.RetailPrice * {4}
                                                   ELSE  T.RetailPrice  END ) AS VipPrice
                                         ,RetailPrice
		                          FROM ( SELECT isnull(ItemBranch.RetailPrice,Item.RetailPrice) AS RetailPrice
				                                ,isnull(ItemBranch.VipPrice   ,Item.VipPrice) AS VipPrice
                                                ,isnull(ItemBranch.VipPrice2   ,Item.VipPrice2) AS VipPrice2
                                                ,isnull(ItemBranch.VipPrice3   ,Item.VipPrice3) AS VipPrice3
                                           FROM Item         
                                      Left join ItemBranch ON Item.Id=ItemBranch.ItemId AND 
                                                              ItemBranch.BranchId='{1}'
                                          WHERE Id='{2}') AS T ", EscapeSql(preferentialType), EscapeSql(BranchId), EscapeSql(itemObj.Id), EscapeSql(priceType), discount);
            }
            else
            {
                // Same pricing CASE over barcode-unit tables; `VipPrice4` and `VipPrice5` are not
                // read here.
                sql = string.Format(@" 
                                SELECT (CASE '{0}' WHEN '0' THEN 
                                                            CASE '{3}' WHEN '1' THEN T.VipPrice  
								                                       WHEN '2' THEN T.VipPrice2 
								                                       WHEN '3' THEN T.VipPrice3  
								                                       ELSE  T.RetailPrice  END    
                                                   WHEN '1' THEN T.RetailPrice * {4}
                                                   WHEN '2' THEN T.RetailPrice * {4}
                                                   WHEN '3' THEN T.RetailPrice * {4}

                                                   ELSE  T.RetailPrice  END ) AS VipPrice
                                         ,RetailPrice
		                          FROM ( SELECT isnull(ItemBarcodeUnitBranch.RetailPrice,ItemBarcodeUnit.RetailPrice) AS RetailPrice
				                                ,isnull(ItemBarcodeUnitBranch.VipPrice   ,ItemBarcodeUnit.VipPrice) AS VipPrice
                                                ,isnull(ItemBarcodeUnitBranch.VipPrice2   ,ItemBarcodeUnit.VipPrice2) AS VipPrice2
                                                ,isnull(ItemBarcodeUnitBranch.VipPrice3   ,ItemBarcodeUnit.VipPrice3) AS VipPrice3
                                           FROM ItemBarcodeUnit        
                                      Left join ItemBarcodeUnitBranch ON ItemBarcodeUnit.ItemId=ItemBarcodeUnitBranch.ItemId AND ItemBarcodeUnit.Barcode = ItemBarcodeUnitBranch.Barcode 
                                                            AND  ItemBarcodeUnitBranch.BranchId='{1}'
                                          WHERE ItemBarcodeUnit.Barcode='{2}') AS T ", EscapeSql(preferentialType), EscapeSql(BranchId), EscapeSql(itemObj.BarCode), EscapeSql(priceType), discount);
            }

            DataTable dtexists = _pdaDI.QueryData(sql, isSqlText: true).Tables[0];
            if (dtexists != null && dtexists.Rows.Count > 0)
            {
                // The branch or base retail price is the default result.
                toReturn = Convert.ToDouble(dtexists.Rows[0]["RetailPrice"].ToString());
                // A member price is used only when the flag is "1" and the price is positive and
                // strictly below retail. It is then raised to a positive `MinRetailPrice`: retail
                // 20, member 17 and min 18 give 18 with `isVipPrice` set, while member 0 keeps 20.
                if (preferentialFlag == "1")
                {
                    double vipPrice = Convert.ToDouble(dtexists.Rows[0]["VipPrice"].ToString());
                    if (vipPrice > 0 && vipPrice < toReturn)
                    {
                        toReturn = vipPrice;
                        //会员参与POS会员折扣 且 有最低零售价的时候取最低零售价
                        if (itemObj.MinRetailPrice > toReturn && itemObj.MinRetailPrice > 0)
                        {
                            toReturn = itemObj.MinRetailPrice;
                        }
                        isVipPrice = true;//是会员价
                    }
                }
            }
            #endregion
            return toReturn;
        }


    }
}
