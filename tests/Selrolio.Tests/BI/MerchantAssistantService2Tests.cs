using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Selrolio.Lib.Helper;
using Xunit;
using static Selrolio.Tests.BI.MerchantAssistantHost;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// Jobs of /merchantassistant2 (IMerchantAssistantService2, MerchantAssistantServiceImp2) over the ERP stand-in.
    /// </summary>
    public class MerchantAssistantService2Tests
    {
        static MerchantAssistantService2Tests()
        {
            Exec("create table if not exists ma_tests_item2(item_no varchar(20), item_name varchar(20))");
            Exec("insert into ma_tests_item2 values('B1', 'b'); insert into ma_tests_item2 values('B2', 'b'); insert into ma_tests_item2 values('B3', 'b');"
                + "insert into ma_tests_item2 values('B4', 'b'); insert into ma_tests_item2 values('B5', 'b'); insert into ma_tests_item2 values('C1', 'c')");
            // pages counted from 0: page i starts at row i*size+1
            Exec("insert or replace into stub_procedures values('ma_pr_get_item_lists', 'select item_no from ma_tests_item2 where item_no like @SeacharData || ''%'' order by item_no limit @PageSize offset @PageIndex * @PageSize')");
            Exec("insert or replace into stub_procedures values('ma_pr_tests_common', 'select @qty * 2 as Doubled, @branch_no as BranchNo, @memo as Memo, 7 as total')");
            // the procedure's parameters as syscolumns lists them (read once by CyravanDI and kept in the cache)
            CacheHelper.Set(TestConfig.Channel, "ma_pr_tests_common", new List<string> { "@Qty", "@Branch_No", "@memo", "@total" });
        }

        [Fact]
        public void GetItemList2_AnswersTheRequestedPage()
        {
            var answer = Call(2, "GetItemList2", new { AccessToken, SeacharData = "B", PageIndex = 1, PageSize = 3, BranchNo = "001" });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            Assert.Equal(new[] { "B4", "B5" }, answer["Data"].Select(x => (string)x["item_no"]));
        }

        [Fact]
        public void RunErpProcedureCommonFunc_SendsTheProceduresOwnParameters_AndAnswersItsRows()
        {
            var answer = Call(2, "RunErpProcedureCommonFunc", new { AccessToken, ProName = "ma_pr_tests_common", Parms = "{\"qty\":\"21\",\"branch_no\":\"001\",\"unknown\":\"x\"}" });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            var row = answer["Data"]["DATA_1"][0];
            Assert.Equal(("42", "001", null), ((string)row["Doubled"], (string)row["BranchNo"], (string)row["Memo"]));
            // the names as the app wrote them; a parameter it left out goes as NULL, one the procedure lacks is dropped
            Assert.Equal(new[] { "qty", "branch_no", "memo", "total" }, ((JObject)Calls("ma_pr_tests_common").Last()).Properties().Select(p => p.Name));
        }

        [Fact]
        public void RunErpProcedureCommonFunc_OutParameters_AreAnsweredInRecordCount()
        {
            var answer = Call(2, "RunErpProcedureCommonFunc", new { AccessToken, ProName = "ma_pr_tests_common", Parms = "{\"qty\":\"1\",\"out total\":\"\"}" });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            Assert.Equal(new[] { "7" }, answer["RecordCount"].Select(x => (string)x));
        }

        [Fact]
        public void PayOrder1_OfABranchNotUnderThisOne_IsRefused_AlsoAfterOneThatIs()
        {
            Exec("create table if not exists bi_t_branch_info(branch_id varchar(20), branch_no varchar(20), property varchar(2), up_branchno varchar(20), display_flag varchar(2))");
            Exec("insert into bi_t_branch_info(branch_id, branch_no, property, up_branchno, display_flag) values('PO1', 'PO1', '5', '001', '1')");
            string refused = "请确定交易机构是否可用或为上传机构下属的远程pos或仓库";

            var under = Call(2, "PayOrder1", new { AccessToken, MaPrInsertPosSaleModel = new { SalesMaster = new { SheetNo = "PO1-1", BranchNo = "PO1" } } });
            var other = Call(2, "PayOrder1", new { AccessToken, MaPrInsertPosSaleModel = new { SalesMaster = new { SheetNo = "PO1-2", BranchNo = "POX" } } });

            Assert.NotEqual(refused, (string)under["Message"]);
            Assert.Equal((false, "-9", refused), ((bool)other["Success"], (string)other["StatusNo"], (string)other["Message"]));
        }

        [Fact]
        public void RunErpProcedureCommonFuncForMP_SignedByTheMall_RunsTheProcedure()
        {
            string parms = "{\"qty\":\"5\",\"memo\":\"\",\"branch_no\":\"002\"}";
            // MD5 of the non-blank values in the order of their keys, then the salt
            string sign = MerchantAssistantBaseTests.Md5("002" + "5" + "YOUR_SIGN_SALT");

            var answer = Call(2, "RunErpProcedureCommonFuncForMP", new { AccessToken = sign, ProName = "ma_pr_tests_common", Parms = parms });

            Assert.True((bool)answer["Success"], (string)answer["Message"]);
            Assert.Equal(("10", "002"), ((string)answer["Data"]["DATA_1"][0]["Doubled"], (string)answer["Data"]["DATA_1"][0]["BranchNo"]));
        }
    }
}
