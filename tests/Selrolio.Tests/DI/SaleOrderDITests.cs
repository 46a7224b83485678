using System.Linq;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.PDA;
using Xunit;

namespace Selrolio.Tests.DI
{
    public class SaleOrderDITests
    {
        [Fact]
        public void GetPromotionVipinfo_ReadsTheCardWithItsTypeDiscount()
        {
            var helper = DBDataSourceHelper.GetInstrance(TestConfig.Channel);
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table if not exists pos_t_vip_type(type_id int, sale_way varchar(2), discount decimal(18,2))");
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table if not exists pos_t_vip_info(card_id int, card_no varchar(20), card_type int, vip_integral decimal(18,2), memo varchar(20))");
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "insert into pos_t_vip_type values(1, 'A', 0.9); insert into pos_t_vip_type values(2, 'B', 0)");
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "insert into pos_t_vip_info values(7, 'V001', 1, 120.5, '1110'); insert into pos_t_vip_info values(8, 'V002', 2, 0, null)");

            var di = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(TestConfig.Channel);

            var v1 = Assert.Single(di.GetPromotionVipinfo("V001"));
            Assert.Equal(7, v1.card_id);
            Assert.Equal(1, v1.card_type);
            Assert.Equal(0.9m, v1.vip_discount);
            Assert.Equal(120.5m, v1.vip_integral);
            Assert.Equal("0", v1.yh_flag);

            var v2 = di.GetPromotionVipinfo("V002").Single();
            Assert.Equal(1m, v2.vip_discount);
            Assert.Equal("1", v2.yh_flag);
            Assert.Empty(di.GetPromotionVipinfo("V404"));
        }

        [Fact]
        public void InsertTempTableSecondRequest_OfASaleWithoutOperDate_StoresIt()
        {
            var helper = DBDataSourceHelper.GetInstrance(TestConfig.Channel);
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table if not exists pos_t_saless_master(sheet_no varchar(20), branch_no varchar(10), sale_amt decimal(18,2), vip_no varchar(20), cashier_no varchar(10),"
                + " oper_date datetime, cash_no varchar(10), up_flag varchar(2), memo varchar(50), sale_way varchar(2), source_sheetno varchar(20))");
            helper.ExecuteNonQuery(TestConfig.SqlConStr, "create table if not exists pos_t_saless_detail(sheet_no varchar(20)); create table if not exists pos_t_payss_detail(sheet_no varchar(20))");

            bool stored = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(TestConfig.Channel)
                .InsertTempTableSecondRequest(new PosTSalessRequest { salesmaster = new PosTSalessMasterRequest { sheet_no = "XS0101", sale_amt = 12, oper_date = "" } }, false);

            Assert.True(stored);
            Assert.Equal(1, helper.ExecuteScalar<int>(TestConfig.SqlConStr, "select count(1) from pos_t_saless_master where sheet_no = 'XS0101' and oper_date is null"));
        }
    }
}
