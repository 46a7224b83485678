using System;
using System.Collections.Generic;
using System.Linq;
using Selrolio.BI.PDA.PromotionNew;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp;
using Xunit;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// The promotion engine of product 2 (BusinessPromotion.GetNewPromotionForYS hands it the cart), on promotion sheets put in the
    /// SQL Server stand-in; each test sells in a branch of its own. The engine caches the branches and sheet rules it reads first,
    /// so every row is written before the first pricing.
    /// The cart is given as MerchandiseHelper.GetItemList builds it, so the tests need none of the item tables that lookup reads.
    /// </summary>
    public class BusinessPromotionYSTests
    {
        private static readonly object _lock = new object();
        private static bool _created;

        public BusinessPromotionYSTests()
        {
            lock (_lock)
            {
                if (_created)
                {
                    return;
                }
                Exec("create table if not exists bi_t_branch_info(branch_id varchar(20), branch_no varchar(20), property varchar(2), up_branchno varchar(20), display_flag varchar(2))");
                Exec("create table if not exists pos_t_spec_price_new(voucher_no varchar(20), price_type varchar(4), flow_id varchar(20), sn int, branch_id varchar(20), item_subno varchar(30), item_id int,"
                    + " new_saleprice decimal(18,4), Onebuy_qty decimal(18,4), Total_buyqty decimal(18,4), sold_qty decimal(18,4), Instart_date datetime, Inend_date datetime, outstart_date datetime, outend_date datetime, week_flag bit,"
                    + " other_flag varchar(2), discount_type varchar(2), discount decimal(18,4), buy_qty decimal(18,4))");
                Exec("create table if not exists pm_t_spec_detail_bak(sheet_no varchar(20), price_type varchar(4), flow_id varchar(20), full_amt decimal(18,4), deduct_amt decimal(18,4), item_id int, item_subno varchar(30), vip_flag varchar(2), discount decimal(18,4))");
                Exec("create table if not exists sys_t_system(sys_var_id varchar(50), sys_var_value varchar(100), sys_var_name varchar(100))");
                Exec("create table if not exists pos_t_vip_type(type_id int, sale_way varchar(2), discount decimal(18,2))");
                Exec("create table if not exists pos_t_vip_info(card_id int, card_no varchar(20), card_type int, vip_integral decimal(18,2), memo varchar(20))");
                foreach (var branch in new[] { "PB1", "PB2", "PB3", "PB4", "PB6", "PB7" })
                {
                    Exec($"insert into bi_t_branch_info values('{branch}','{branch}','0','*','1')");
                }
                Sheet("P1S1", "AB", 1, "PB1", "P1A", 7);
                Sheet("P1S2", "AB", 2, "PB1", "P1A", 8);
                Sheet("P2S", "AB", 1, "PB2", "P2A", 6, oneBuy: 5, total: 10, sold: 8);
                foreach (var item in new[] { "P3A", "P3B", "P3C" })
                {
                    Sheet("P3S", "FA", 1, "PB3", item, 0);
                }
                Exec("insert into pm_t_spec_detail_bak(sheet_no,price_type,flow_id,full_amt,deduct_amt) values('P3S','FA','P3S-F',3,16)");
                Exec("insert into pos_t_vip_type values(9401,'0',0.8); insert into pos_t_vip_info values(9401,'P4V',9401,0,null)");
                // a member of card level 9402 (no member discount); class 961, brand 962 and supplier 963: 0.5 for level 9999 only, 0.9 for everyone
                Exec("insert into pos_t_vip_type values(9402,'0',1); insert into pos_t_vip_info values(9402,'P6V',9402,0,null)");
                foreach (var (type, id) in new[] { ("BC", 961), ("BD", 962), ("BE", 963) })
                {
                    Sheet("V6" + type, type, 1, "PB6", null, 0, otherFlag: "10", itemId: id, discount: 0.5m);
                    Sheet("G6" + type, type, 2, "PB6", null, 0, otherFlag: "00", itemId: id, discount: 0.9m);
                    Exec($"insert into pm_t_spec_detail_bak(sheet_no,price_type,flow_id,full_amt,item_id,vip_flag) values('V6{type}','{type}','V6{type}-F',1,9999,'1')");
                }
                // brand 972: 0.9 unless the item has a special price; the clearance sale of P7D ended at midnight
                Sheet("G7", "BD", 1, "PB7", null, 0, otherFlag: "01", itemId: 972, discount: 0.9m);
                Sheet("A7", "AA", 2, "PB7", "P7D", 6, outEnd: DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"));
                _created = true;
            }
        }

        [Fact]
        public void TwoSpecialPrices_TheLatestSheetWins_EvenWhenDearer()
        {
            var line = Assert.Single(Price("PB1", null, Line(1, "P1A", 10, 1)));

            Assert.Equal((8m, "AB", "P1S2-F", 8m), (line.sale_price, line.spec_flag, line.spec_flowid, line.subtotal));
        }

        [Fact]
        public void SpecialPrice_HoldsForThePerSaleLimit_CutToWhatIsLeftOfTheTotal()
        {
            // per sale 5, but 10 - 8 sold = 2 left: 2 at the special price, the third at retail
            var lines = Price("PB2", null, Line(1, "P2A", 10, 3));

            Assert.Equal(new[] { (6m, 2m, "AB", 12m), (10m, 1m, (string)null, 10m) },
                lines.Select(x => (x.sale_price, x.sale_qty, x.spec_flag, x.subtotal)).OrderBy(x => x.Item1));
        }

        [Fact]
        public void ThreeForAnAmount_SplitsItUnitByUnit_DearestFirst()
        {
            // 16 over 3 units: 16/3 -> 5.33, 10.67/2 -> 5.34, 5.33 left; the 10.00 item first, then 8.00, then 6.00
            var lines = Price("PB3", null, Line(1, "P3C", 6, 1), Line(2, "P3A", 10, 1), Line(3, "P3B", 8, 1));

            Assert.Equal(new[] { ("P3A", 5.33m, "FA"), ("P3B", 5.34m, "FA"), ("P3C", 5.33m, "FA") },
                lines.Select(x => (x.item_subno, x.sale_price, x.spec_flag)).OrderBy(x => x.Item1));
            Assert.Equal(16m, lines.Sum(x => x.subtotal));
        }

        [Fact]
        public void MemberDiscount_IsForCardHoldersOnly_AndStopsAtTheMinimumPrice()
        {
            var member = Price("PB4", "P4V", Line(1, "P4A", 10, 1), Line(2, "P4B", 10, 1, minPrice: 9));
            var plain = Price("PB4", null, Line(1, "P4A", 10, 1), Line(2, "P4B", 10, 1, minPrice: 9));

            Assert.Equal(new[] { ("P4A", 8m), ("P4B", 9m) }, member.Select(x => (x.item_subno, x.sale_price)).OrderBy(x => x.Item1));
            Assert.Equal(new[] { 10m, 10m }, plain.Select(x => x.sale_price));
        }

        [Fact]
        public void PcOrder_OfNoBranch_IsPricedAtRetail()
        {
            var line = Assert.Single(Price("", null, Line(1, "P5A", 10, 2)));

            Assert.Equal((10m, 20m), (line.sale_price, line.subtotal));
        }

        [Fact]
        public void Member_OfACardLevelNoMemberSheetIsFor_GetsTheClassBrandAndSupplierDiscountsOfEveryone()
        {
            Item cls = Line(1, "P6C", 10, 1), brand = Line(2, "P6B", 10, 1), supplier = Line(3, "P6S", 10, 1);
            cls.item_clsid = 961;
            brand.item_brand = 962;
            supplier.sup_id = 963;

            var lines = Price("PB6", "P6V", cls, brand, supplier);

            Assert.Equal(new[] { ("P6B", 9m, "BD"), ("P6C", 9m, "BC"), ("P6S", 9m, "BE") },
                lines.Select(x => (x.item_subno, x.sale_price, x.spec_flag)).OrderBy(x => x.Item1));
        }

        [Fact]
        public void BrandDiscount_IsNotHeldBackByAClearanceSaleThatHasEnded()
        {
            var item = Line(1, "P7D", 10, 1);
            item.item_brand = 972;

            var line = Assert.Single(Price("PB7", null, item));

            Assert.Equal((9m, "BD"), (line.sale_price, line.spec_flag));
        }

        private static List<Item> Price(string branch, string vip, params Item[] cart)
        {
            var result = new BusinessPromotionYS().GetItemPrice(TestConfig.Channel, cart.ToList(), branch, vip);
            Assert.True(result.IsOk, result.msg);
            return result.data.ItemList;
        }

        private static Item Line(int order, string code, decimal price, decimal qty, decimal minPrice = 0)
        {
            return new Item { Id = order, item_no = code, item_subno = code, res_item_subno = code, source_price = price, sale_price = price, sale_qty = qty, min_saleprice = minPrice };
        }

        private static void Sheet(string sheet, string type, int sn, string branch, string item, decimal price, decimal oneBuy = 99, decimal total = 999, decimal sold = 0,
            string otherFlag = "00", int itemId = 0, decimal discount = 0, string outEnd = "2099-12-31")
        {
            Exec(FormattableString.Invariant($"insert into pos_t_spec_price_new values('{sheet}','{type}','{sheet}-F',{sn},'{branch}','{item}',{itemId},{price},{oneBuy},{total},{sold},")
                + $"'2000-01-01 00:00:00','2000-01-01 23:59:59','2000-01-01','{outEnd}',0,'{otherFlag}','A',{discount.ToString(System.Globalization.CultureInfo.InvariantCulture)},0)");
        }

        private static void Exec(string sql)
        {
            DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteNonQuery(TestConfig.SqlConStr, sql);
        }
    }
}
