using System.Linq;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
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
    }
}
