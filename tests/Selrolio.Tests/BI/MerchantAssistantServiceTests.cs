using System;
using System.Linq;
using System.Text;
using Xunit;
using static Selrolio.Tests.BI.MerchantAssistantHost;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// Jobs of /merchantassistant (IMerchantAssistantService, MerchantAssistantServceImpl) over the ERP stand-in.
    /// </summary>
    public class MerchantAssistantServiceTests
    {
        static MerchantAssistantServiceTests()
        {
            Exec("create table if not exists ma_tests_item1(item_no varchar(20), rowver int)");
            Exec("insert into ma_tests_item1 values('A1', 1); insert into ma_tests_item1 values('A2', 2); insert into ma_tests_item1 values('A3', 3); insert into ma_tests_item1 values('A4', 4)");
            Exec("insert or replace into stub_procedures values('ma_pr_get_item_list', 'select item_no, rowver from ma_tests_item1 where rowver > @row_version order by rowver limit @querycount')");
            foreach (string table in new[] { "ma_t_WorkOrder_detail_Product", "ma_t_WorkOrder_detail_Material" })
            {
                Exec("create table if not exists " + table + "(SheetNo varchar(20), FlowId int, ItemId varchar(20), ItemSubno varchar(20), UnitNo varchar(10), UnitFactor decimal(18,4), ActuralQty decimal(18,4), SalePrice decimal(18,4), Memo varchar(50))");
            }
            Exec("create table if not exists ma_t_WorkOrder_master(SheetNo varchar(20), BranchId varchar(10), BranchIdDb varchar(10), CombSplitType varchar(2), BomNo varchar(20), BomQty decimal(18,4), OperId varchar(10), OperDate datetime, SheetBrief varchar(50), Memo varchar(50), UpFlag varchar(1))");
            // the ERP makes its sheet from the uploaded rows and marks them made
            Exec("insert or replace into stub_procedures values('ma_pr_insert_WorkOrder', 'update ma_t_WorkOrder_master set UpFlag = ''1'', Memo = ''GC'' || @SheetNo where SheetNo = @SheetNo; select Memo as SheetNo from ma_t_WorkOrder_master where SheetNo = @SheetNo')");
            Exec("insert or replace into stub_procedures values('ma_pr_billshare', 'select @sheet_no as SheetNo, 12.5 as Amount; select ''I1'' as ItemNo union all select ''I2''')");
        }

        [Fact]
        public void GetItemList_AnswersThePageAfterTheRowVersion_OfTheBranchsConfiguredSize()
        {
            var answer = Call(1, "GetItemList", new { AccessToken, RowVersion = "1", QueryCount = 100 });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            // CustSys.MiddlewareApiQueryCount (2) is the page size of the app's REST calls, not the client's QueryCount
            Assert.Equal(new[] { "A2", "A3" }, answer["Data"].Select(x => (string)x["item_no"]));
        }

        [Fact]
        public void InsertWorkOrder_ReplacesTheUploadedRowsAndHasTheErpMakeTheSheet()
        {
            Exec("insert into ma_t_WorkOrder_detail_Product(SheetNo, ItemId) values('WO0001', 'STALE')");

            var answer = Call(1, "InsertWorkOrder", new
            {
                AccessToken,
                Master = new { SheetNo = "WO0001", BranchId = "001", CombSplitType = "1", BomNo = "B1", BomQty = "2", OperId = "1001" },
                Product = new[] { new { SheetNo = "WO0001", FlowId = "1", ItemId = "P1", ActuralQty = "2" }, new { SheetNo = "WO0001", FlowId = "2", ItemId = "P2", ActuralQty = "1" } },
                Material = new[] { new { SheetNo = "WO0001", FlowId = "1", ItemId = "M1", ActuralQty = "4" } }
            });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            Assert.Equal("GCWO0001", (string)answer["Data"]["SheetNo"]);
            Assert.Equal("B1", Scalar<string>("select BomNo from ma_t_WorkOrder_master where SheetNo = 'WO0001'"));
            Assert.Equal("P1,P2", Scalar<string>("select group_concat(ItemId) from (select ItemId from ma_t_WorkOrder_detail_Product where SheetNo = 'WO0001' order by FlowId)"));
            Assert.Equal("M1", Scalar<string>("select group_concat(ItemId) from ma_t_WorkOrder_detail_Material where SheetNo = 'WO0001'"));
            Assert.Single(Calls("ma_pr_insert_WorkOrder", "%WO0001%"));
        }

        [Fact]
        public void InsertWorkOrder_OfASheetTheErpHasMade_AnswersItsErpNumberAndWritesNothing()
        {
            Exec("insert into ma_t_WorkOrder_master(SheetNo, BomNo, Memo, UpFlag) values('WO0002', 'B1', 'GC0099', '1')");

            var answer = Call(1, "InsertWorkOrder", new { AccessToken, Master = new { SheetNo = "WO0002", BomNo = "B2" } });

            Assert.Equal(("-31", "GC0099"), ((string)answer["StatusNo"], (string)answer["Data"]["SheetNo"]));
            Assert.Equal("B1", Scalar<string>("select BomNo from ma_t_WorkOrder_master where SheetNo = 'WO0002'"));
            Assert.Empty(Calls("ma_pr_insert_WorkOrder", "%WO0002%"));
        }

        [Fact]
        public void GetOrderDetail_WithAFreshTimestamp_AnswersTheSharedBillsHeadAndLines()
        {
            var answer = Call(1, "GetOrderDetail", new { AccessToken, OrderNo = "XS0001", Timestamp = SecondsAgo(60) });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            Assert.Equal("XS0001", (string)answer["Data"]["DATA_1"][0]["SheetNo"]);
            Assert.Equal(new[] { "I1", "I2" }, answer["Data"]["DATA_2"].Select(x => (string)x["ItemNo"]));
        }

        [Fact]
        public void GetOrderDetail_WithoutTimestamp_IsRefusedAsExpired()
        {
            var answer = Call(1, "GetOrderDetail", new { AccessToken, OrderNo = "XS0002", Timestamp = (string)null });

            Assert.Equal((false, "会话过期"), ((bool)answer["Success"], (string)answer["Message"]));
            Assert.Empty(Calls("ma_pr_billshare", "%XS0002%"));
        }

        [Fact]
        public void InserOrderAndCost_ThatChargedTheCardButWroteNoSale_IsNotChargedAgainOnARetry()
        {
            Exec("create table if not exists ma_t_order_result(SheetNo varchar(20), FlowNo varchar(20), VipNo varchar(20), NewJf varchar(20), TotalJf varchar(20), Ret varchar(2), Msg varchar(200))");
            Exec("insert or replace into stub_procedures values('ma_pr_insert_vip_cost', 'select ''1'' as ret, ''ok'' as msg')");
            // the sale tables are missing, so writing the sale fails after the charge
            var req = new { AccessToken, MaPrInsertVipCostModel = new { CardNo = "V1", OrderNo = "XS0003", PayAmt = "10" }, MaPrInsertPosSaleModel = new { SalesMaster = new { SheetNo = "XS0003" } } };

            var first = Call(1, "InserOrderAndCost", req);
            var retry = Call(1, "InserOrderAndCost", req);

            Assert.Equal((false, "-9"), ((bool)first["Success"], (string)first["StatusNo"]));
            Assert.Equal((false, "-16"), ((bool)retry["Success"], (string)retry["StatusNo"]));
            Assert.Single(Calls("ma_pr_insert_vip_cost", "%XS0003%"));
        }

        /// <summary>The timestamp the app sends: Base64 of the Unix time in seconds.</summary>
        private static string SecondsAgo(int seconds)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes((DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds).ToString()));
        }
    }
}
