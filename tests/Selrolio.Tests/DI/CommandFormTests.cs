using Selrolio.DI.Cyravan;
using Selrolio.DI.PDA;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Xunit;

namespace Selrolio.Tests.DI
{
    /// <summary>
    /// Commands reach the ERP database in the form they are written; the SQL Server stand-in, as SQL Server, refuses
    /// SQL text sent as a procedure and a procedure sent without its parameters.
    /// </summary>
    public class CommandFormTests
    {
        [Fact]
        public void SqlText_IsSentAsText()
        {
            Exec("create table if not exists sys_t_system(sys_var_id varchar(50), sys_var_value varchar(100), sys_var_name varchar(100))");
            Exec("insert into sys_t_system(sys_var_id, sys_var_value) values('cf_fresh_no', '21')");

            Assert.Equal("21", ObjectFactoryHelper<PDADI>.GetInstrance(TestConfig.Channel).GetSystSystem("cf_fresh_no"));
        }

        [Fact]
        public void Procedure_IsCalledWithItsParameters()
        {
            Exec("insert or replace into stub_procedures values('ma_pr_get_vip_pay_detail', 'select ''12.50'' as CardAmt, ''1'' as Ret, @vip_no as Msg, '''' as ls_exei')");

            var detail = ObjectFactoryHelper<PersonDI>.GetInstrance(TestConfig.Channel).GetVipPayDetail(new MaPrGetVipPayDetailReq { VipNo = "CF01", BranchNo = "001" });

            Assert.Equal(("12.50", "CF01"), (detail.CardAmt, detail.Msg));
        }

        [Fact]
        public void OutputParametersWithoutASize_HoldTheirValues()
        {
            Exec("create table if not exists pos_t_order_result(SheetNo varchar(30), AppToXiangQianOrderNo varchar(30), FlowNo varchar(30), VipNo varchar(20), NewJf varchar(20), TotalJf varchar(20), Ret varchar(2), Msg varchar(200))");
            Exec("insert or replace into stub_procedures values('ss_pr_insert_pos_sale_re', 'select ''F'' || @sheet_no as flow_no, ''V9'' as vip_no, ''3'' as new_jf, ''1203'' as total_jf, ''1'' as ret, ''转单成功，流水号已生成'' as msg')");

            var sheet = ObjectFactoryHelper<SaleOrderDI>.GetInstrance(TestConfig.Channel).PushOrderToErp("CF0001");

            Assert.Equal(("FCF0001", "1203", "1", "转单成功，流水号已生成"), (sheet.flow_no, sheet.total_jf, sheet.ret, sheet.msg));
        }

        private static void Exec(string sql)
        {
            DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteNonQuery(TestConfig.SqlConStr, sql);
        }
    }
}
