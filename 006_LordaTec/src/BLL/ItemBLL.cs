/*
 * Business-layer access to item data: lookup methods forward their arguments unchanged to an
 * ItemDAO created by ObjectFactoryHelper from the log channel, and ItemPackage rewrites an item in
 * place with the unit, prices and name of a barcode package. The barcode overload of ItemPackage
 * first looks up the package for a branch, then hands it to the overload that copies the fields.
 */
using System;
using System.Collections.Generic;
using LordaTec.DAO;
using LordaTec.Model;
using Selrolio.Lib.Helper;

namespace LordaTec.BLL
{
    public class ItemBLL
    {
        /// <summary>
        /// Set only in the constructor; every query method delegates to it.
        /// </summary>
        private ItemDAO _itemDao = null;
        public ItemBLL(SysLogChannel custBr)
        {
            _itemDao = ObjectFactoryHelper<ItemDAO>.GetInstrance(custBr);
        }
        /// <summary>
        /// 商品信息查询
        /// </summary>
        public List<Item> SelectItem(string branchId
            , string itemid=""
            , string itemBarCode= ""
            , bool IsSearchManagescope=true
            , string itemName=""
            , string itemBarCodeStr = ""
            , bool ContainChildItem=false
            ,bool isYsJustByBarcode = false)
        {
            // All filters pass through untouched, so the defaults (empty strings, false flags)
            // reach the DAO as given.
            return _itemDao.SelectItem(branchId
            , itemid
            , itemBarCode
            , IsSearchManagescope
            , itemName
            , itemBarCodeStr
            , ContainChildItem, isYsJustByBarcode);
        }
        /// <summary>
        /// 精确查询PB寻普通商品（不查medicineitem）
        /// </summary>
        public List<Item> GetExactItem(string itemid)
        {
            return _itemDao.GetExactItem(itemid);
        }
        /// <summary>
        /// 通过barcodestr查询商品
        /// </summary>
        public List<Item> GetExactItemByBarCodeStr(string BarCodeStr)
        {
            return _itemDao.GetExactItemByBarCodeStr(BarCodeStr);
        }
       /// <summary>
        /// 某商品ID 是否存在某管理范围
       /// </summary>
        public bool IsExistsManagescope(string ItemId, string Managescope)
        {
            return _itemDao.IsExistsManagescope(ItemId, Managescope);
        }
        /// <summary>
        /// 通过商品条码查询条码包装
        /// </summary>
        public ItemBarcodeUnit SelectItemBarcodeUnit(string str,string branchId)
        {
            return _itemDao.SelectItemBarcodeUnit(str,branchId);
        }

        /// <summary>
        /// 商品条码包装处理
        /// </summary>
        public void ItemPackage(ref Item item,string barcode,string posBranchId)
        {
            // The lookup can return null when the barcode has no package for this branch; the next
            // call then leaves the item unchanged.
            ItemBarcodeUnit itemBarcodeUnit = SelectItemBarcodeUnit(barcode, posBranchId);
            this.ItemPackage(ref item, itemBarcodeUnit);
        }

        /// <summary>
        /// 商品条码包装处理
        /// </summary>
        public void ItemPackage(ref Item item, ItemBarcodeUnit itemBarcodeUnit)
        {
            // With no package the item keeps its own unit, prices and name.
            if (itemBarcodeUnit != null)
            {
                item.BarCode = itemBarcodeUnit.BarCode;
                item.UnitId = itemBarcodeUnit.UnitId;
                item.UnitName = itemBarcodeUnit.UnitName;
                item.RetailPrice = itemBarcodeUnit.RetailPrice;
                item.ViplPrice = itemBarcodeUnit.VipPrice;
                item.MinRetailPrice = itemBarcodeUnit.MinRetailPrice;
                item.POSDiscountFlag = "0";
                // The unit factor is kept twice: as text in ItemSize (factor 12 gives "12") and as
                // its numeric value.
                item.ItemSize = itemBarcodeUnit.UnitFactor.ToString();
                item.UnitFactor = itemBarcodeUnit.UnitFactor;
                item.BranchPrice = itemBarcodeUnit.BranchPrice;
                // Copied after RetailPrice is overwritten, so the selling price is the package
                // retail price.
                item.ItemSellprice = item.RetailPrice;
                item.ItemQty = 1;
                item.IsItemBarcodeUnit = true;
              
                // A name that is only whitespace counts as missing.
                if (itemBarcodeUnit.BarCodeName != null && itemBarcodeUnit.BarCodeName.Trim() != "")
                {
                    item.ItemName = itemBarcodeUnit.BarCodeName;
                }
                else
                {
                    // Uses the UnitName assigned above, e.g. "Milk" with unit "Box" becomes
                    // "Milk(Box)"; running this again on the same item appends the unit again.
                    item.ItemName = string.Format("{0}({1})", item.ItemName, item.UnitName);
                }

            }
        }
    }
}
