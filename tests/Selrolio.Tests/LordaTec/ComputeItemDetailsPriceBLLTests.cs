using System;
using System.Linq;
using LordaTec.BLL;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Selrolio.Model.Erp.PDA;
using Xunit;

namespace Selrolio.Tests.LordaTec
{
    /// <summary>
    /// The self-service till pricing, run on ERP rows put in the SQL Server stand-in; each test prices in a branch of its own.
    /// </summary>
    public class ComputeItemDetailsPriceBLLTests
    {
        private static readonly object _lock = new object();
        private static bool _created;

        public ComputeItemDetailsPriceBLLTests()
        {
            lock (_lock)
            {
                if (_created)
                {
                    return;
                }
                Table("SysSetting", "Id,Value", "");
                Table("Promotion", "Id,PromotionModel,PromotionFun,PromotionFlag,VipDiscountFlag,VipJoinTimesPreDay,VipJoinTimesPreMonth,VipClsId,PromotionAmtFlag,FoldedFlag,MultiplicateFlag,BranchId,PromotionDayType,WeekdayStr,PromotionDayStr,BeginTime,EndTime,EffectFlag,ApproveFlag",
                    "ShresholdAmt,ProfitAmt,Discount", "OperDate,BeginDate,EndDate");
                Table("PromotionEntry", "SheetId,ItemId,Barcode,EffectFlag,PromotionFlag,StartTime,EndTime,BrandId,ItemClsId,ItemSupId",
                    "PromotionPrice,Discount,ThresholdQty,limitQty,OverAlllimitQty,ApportionPrice,Integral");
                Table("OverAlllimit", "SheetId,BranchId,ItemId,Barcode", "ActualQty");
                Table("PromotionOutsideItem", "SheetId,ItemId,Barcode", "");
                Table("Vip", "Id,VipClsId,BranchId,CardFlag,Status,BeginDate,EndDate", "Balance,EncryptBalance,Integral");
                Table("VipCls", "Id,Name,IntegralFlag,PreferentialFlag,PreferentialType,PriceType,SuperBranchGrantFlag,ReturnCardFlag", "Discount,Deposit,Integralcondition");
                Table("VipClsDiscount", "VipClsId,ClsOrBranId", "Discount");
                Table("Item", "Id,Name,Barcode,SubName,ItemBrandId,ItemClsId,SupplierId,POSBargainingFlag,ItemStatus,POSDiscountFlag,POSVipDiscountFlag,POSPresentFlag,POSSalesFlag,ParentId,ValuationFlag,UnitId,IntegralFlag,Size,DeliveryUnitFactor,DisplayObsoleteFlag",
                    "MinRetailPrice,RetailPrice,VipPrice,VipPrice2,VipPrice3,PurchasePrice");
                Table("ItemBranch", "ItemId,BranchId", "RetailPrice,VipPrice,VipPrice2,VipPrice3");
                Table("unit", "Id,Name", "");
                Table("ItemCls", "Id,Name", "");
                Table("ItemBrand", "Id,Name", "");
                Table("ItemBarcode", "ItemId,Barcode", "");
                Table("ItemBarcodeUnit", "ItemId,Barcode,UnitId,BarcodeName,IntegralFlag", "UnitFactor,RetailPrice,MinRetailPrice,VipPrice,VipPrice2,VipPrice3,VipPrice4,VipPrice5");
                Table("ItemBarcodeUnitBranch", "ItemId,Barcode,BranchId", "RetailPrice,VipPrice,VipPrice2,VipPrice3,VipPrice4,VipPrice5");
                // 秤码：标志28，13位，重量2位整数；金额2位小数
                Exec("insert into unit values('U','个'); insert into SysSetting values('Fresh_BarCode_Mark','28'); insert into SysSetting values('Fresh_13ScalesCode_Flag','1');"
                    + "insert into SysSetting values('Fresh_Weight_Int','2'); insert into SysSetting values('Fresh_Money_Decimal','2'); insert into SysSetting values('Retail_Balance_NoDiscount','0')");
                _created = true;
            }
        }

        [Fact]
        public void GetItemDetailsPrice_PricesAtTheBranchPriceAndReportsUnknownBarcodes()
        {
            Item("L1A", 10);
            Exec("insert into ItemBranch(ItemId,BranchId,RetailPrice) values('L1A','L1',9)");

            var m = Price("L1", null, ("L1A", 2), ("L1NONE", 1));

            var line = Assert.Single(m.ItemList);
            Assert.Equal(("L1A", 9m, 2m, 18m, "0"), (line.item_no, line.sale_price, line.sale_qty, line.subtotal, line.spec_flag));
            Assert.Equal(18m, m.SaleAmt);
            var error = Assert.Single(m.ErrorItemList);
            Assert.Equal(("L1NONE", "未找到此商品"), (error.ItemSubNo, error.Msg));
        }

        [Fact]
        public void SpecialPrice_HoldsForItsLimitedQuantity_TheRestSellsAtRetail()
        {
            Item("L2A", 10);
            Promo("L2P", "L2", "1", "1");
            Entry("L2P", "L2A", price: 8, limit: 2);

            var m = Price("L2", null, ("L2A", 3));

            Assert.Equal(new[] { (8m, 2m, "L2P"), (10m, 1m, "") }, m.ItemList.Select(x => (x.sale_price, x.sale_qty, x.spec_flowid)).OrderBy(x => x.Item1));
            Assert.Equal(26m, m.SaleAmt);
            Assert.Equal(4m, m.ReduceAmt);
        }

        [Fact]
        public void VipPrice_BeatsAHigherSpecialPrice_WhichHoldsForShoppersWithoutCard()
        {
            Item("L3A", 10, vipPrice: 8);
            Vip("L3V", "L3C", "0", "1", 1);
            Promo("L3P", "L3", "1", "1");
            Entry("L3P", "L3A", price: 9);

            var vip = Assert.Single(Price("L3", "L3V", ("L3A", 1)).ItemList);
            var plain = Assert.Single(Price("L3", null, ("L3A", 1)).ItemList);

            Assert.Equal((8m, "0"), (vip.sale_price, vip.spec_flag));
            Assert.Equal((9m, "1", "L3P"), (plain.sale_price, plain.spec_flag, plain.spec_flowid));
        }

        [Fact]
        public void PromotionPrice_IsRaisedToTheItemsMinimumPrice()
        {
            Item("L4A", 10, minPrice: 7);
            Promo("L4P", "L4", "1", "1");
            Entry("L4P", "L4A", price: 5);

            Assert.Equal(7m, Assert.Single(Price("L4", null, ("L4A", 1)).ItemList).sale_price);
        }

        [Fact]
        public void VipCategoryDiscount_TakesTheDeepestCategoryWithADiscount()
        {
            Item("L5A", 10, cls: "L501");
            Item("L5B", 10, cls: "L502");
            Exec("insert into ItemCls(Id) values('L5'); insert into ItemCls(Id) values('L501'); insert into ItemCls(Id) values('L502');"
                + "insert into VipClsDiscount values('L5C','L5',0.8); insert into VipClsDiscount values('L5C','L501',0.9)");
            Vip("L5V", "L5C", "2", "", 0.95m);

            var m = Price("L5", "L5V", ("L5A", 1), ("L5B", 1));

            Assert.Equal(new[] { ("L5A", 9m), ("L5B", 8m) }, m.ItemList.Select(x => (x.item_no, x.sale_price)));
        }

        [Fact]
        public void CategoryPromotion_SkipsItemsExcludedFromIt()
        {
            Item("L6A", 10, cls: "L601");
            Item("L6B", 10, cls: "L601");
            Promo("L6P", "L6", "1", "4");
            Entry("L6P", null, cls: "L6", discount: 0.9m);
            Exec("insert into PromotionOutsideItem values('L6P','L6B','L6B')");

            var m = Price("L6", null, ("L6A", 1), ("L6B", 1));

            Assert.Equal(new[] { ("L6A", 9m, "1"), ("L6B", 10m, "0") }, m.ItemList.Select(x => (x.item_no, x.sale_price, x.spec_flag)));
        }

        [Fact]
        public void CombinationPromotion_PricesEachFullSetOnce_LeftoversAtRetail()
        {
            Item("L7A", 10);
            Item("L7B", 6);
            Promo("L7P", "L7", "2", "8");
            Entry("L7P", "L7A", price: 7, qty: 1);
            Entry("L7P", "L7B", price: 4, qty: 1);

            var m = Price("L7", null, ("L7A", 2), ("L7B", 1));

            Assert.Equal(new[] { ("L7A", 7m, 1m), ("L7A", 10m, 1m), ("L7B", 4m, 1m) },
                m.ItemList.Select(x => (x.item_no, x.sale_price, x.sale_qty)).OrderBy(x => x.Item1).ThenBy(x => x.Item2));
            Assert.Equal(21m, m.SaleAmt);
        }

        [Fact]
        public void WholeOrderReduction_CountsEachTimeTheThresholdIsReached_SharedByAmount()
        {
            Item("L8A", 30);
            Item("L8B", 20);
            Promo("L8P", "L8", "3", "9", threshold: 50, profit: 5, multi: "1");

            var m = Price("L8", null, ("L8A", 2), ("L8B", 3));

            Assert.Equal((120m, 110m), (m.SourceAmt, m.SaleAmt));
            Assert.Equal(new[] { 55m, 55m }, m.ItemList.Select(x => x.subtotal));
            Assert.Equal(27.5m, m.ItemList[0].sale_price);
        }

        [Fact]
        public void ScaleBarcode_SellsTheWeightPrintedOnIt()
        {
            Item("L9A", 20, barcode: "79001", valuation: "1");

            var line = Assert.Single(Price("L9", null, ("2879001015007", 1)).ItemList);

            Assert.Equal((1.5m, 20m, 30m, "79001"), (line.sale_qty, line.sale_price, line.subtotal, line.res_item));
        }

        [Fact]
        public void MultiBuySpecial_ScannedOneByOne_SellsEachUnitOnce()
        {
            Item("LAA", 10);
            Promo("LAP", "LA", "2", "21", threshold: 2);
            Entry("LAP", "LAA", price: 5, limit: 2);

            var m = Price("LA", null, ("LAA", 1), ("LAA", 1));

            Assert.Equal((2m, 15m), (m.ItemList.Sum(x => x.sale_qty), m.SaleAmt));
        }

        private static PromotionModel Price(string branch, string vip, params (string code, decimal qty)[] lines)
        {
            var req = new ItemPriceReq2 { branchno = branch, vipno = vip };
            req.itemlist.AddRange(lines.Select(l => new CombinationReq5 { itemsubno = l.code, count = l.qty }));
            return new ComputeItemDetailsPriceBLL(TestConfig.Channel).GetItemDetailsPrice(req, false, null, null, 0);
        }

        private static void Item(string id, decimal price, string cls = "", decimal vipPrice = 0, decimal minPrice = 0, string barcode = null, string valuation = "0")
        {
            Exec(FormattableString.Invariant($"insert into Item(Id,Name,Barcode,ItemClsId,ItemStatus,POSDiscountFlag,POSVipDiscountFlag,POSSalesFlag,ValuationFlag,UnitId,RetailPrice,VipPrice,MinRetailPrice) values('{id}','{id}','{barcode ?? id}','{cls}','1','1','1','1','{valuation}','U',{price},{vipPrice},{minPrice})"));
        }

        private static void Vip(string id, string cls, string preferentialType, string priceType, decimal discount)
        {
            Exec(FormattableString.Invariant($"insert into Vip(Id,VipClsId,Balance) values('{id}','{cls}',0); insert into VipCls(Id,PreferentialFlag,PreferentialType,PriceType,Discount) values('{cls}','1','{preferentialType}','{priceType}',{discount})"));
        }

        private static void Promo(string id, string branch, string model, string fun, decimal threshold = 0, decimal profit = 0, string multi = "0")
        {
            Exec(FormattableString.Invariant($"insert into Promotion values('{id}','{model}','{fun}','0','0','0','0','','1','0','{multi}',',{branch},','0','1111111','','0000','2359','1','1',{threshold},{profit},1,'2020-01-01','2000-01-01','2099-12-31')"));
        }

        private static void Entry(string sheet, string item, decimal price = 0, decimal qty = 0, decimal limit = 9999, string cls = null, decimal discount = 1)
        {
            string itemId = item == null ? "null" : "'" + item + "'";
            string clsId = cls == null ? "null" : "'" + cls + "'";
            Exec(FormattableString.Invariant($"insert into PromotionEntry(SheetId,ItemId,Barcode,EffectFlag,PromotionFlag,ItemClsId,PromotionPrice,Discount,ThresholdQty,limitQty,OverAlllimitQty) values('{sheet}',{itemId},{itemId},'1','0',{clsId},{price},{discount},{qty},{limit},0)"));
        }

        private static void Table(string name, string texts, string decimals, string dates = "")
        {
            var columns = texts.Split(',').Select(c => c + " varchar(50)")
                .Concat(decimals.Split(',').Where(c => c != "").Select(c => c + " decimal(18,4)"))
                .Concat(dates.Split(',').Where(c => c != "").Select(c => c + " datetime"));
            Exec("create table if not exists " + name + "(" + string.Join(",", columns) + ")");
        }

        private static void Exec(string sql)
        {
            DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteNonQuery(TestConfig.SqlConStr, sql);
        }
    }
}
