using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;
using static Selrolio.Tests.BI.MerchantAssistantHost;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// The checks of MerchantAssistantBase every job of both services passes first, through the hosted services.
    /// </summary>
    public class MerchantAssistantBaseTests
    {
        static MerchantAssistantBaseTests()
        {
            Exec("insert or replace into stub_procedures values('ma_pr_get_branch_list', 'select ''001'' as BranchId')");
            Exec("insert or replace into stub_procedures values('ma_pr_get_customer_list', 'select ''K1'' as CustomerId')");
            Exec("insert or replace into stub_procedures values('ma_pr_tests_signed', 'select 1 as Ran')");
        }

        [Theory]
        [InlineData(null, "请传入token")]
        [InlineData("1001-001", "token格式不正确")]
        [InlineData("0#001", "请传入正确的token")]
        [InlineData("1001#009", "请求的token未匹配相应的商户门店")]
        [InlineData("1001#002", "对应的服务未开启")]
        public void TokenHeader_ThatNamesNoEnabledBranch_IsRefused(string token, string message)
        {
            int before = Calls("ma_pr_get_branch_list").Count;

            var answer = Call(1, "GetBranchList", new { RowVersion = "0" }, token);

            Assert.Equal((false, "-9", message), ((bool)answer["Success"], (string)answer["StatusNo"], (string)answer["Message"]));
            Assert.Equal(before, Calls("ma_pr_get_branch_list").Count);
        }

        [Theory]
        [InlineData("", "AccessToken不能为空")]
        [InlineData("never-validated", "AccessToken已失效")]
        public void AccessToken_TheCloudHasNotValidated_IsRefused(string accessToken, string message)
        {
            int before = Calls("ma_pr_get_customer_list").Count;
            string verification = Path.Combine(CloudStandIn.Data, "api", "MerchantAssistantApi", "MerchantAssistant", "AuthorityVerification");
            Directory.CreateDirectory(Path.GetDirectoryName(verification));
            File.WriteAllText(verification, "{\"Success\":false,\"StatusNo\":\"-9\",\"Message\":\"AccessToken已失效\"}");

            var answer = Call(1, "GetCustomerList", new { AccessToken = accessToken, RowVersion = "0" });

            Assert.Equal((false, "-9", message), ((bool)answer["Success"], (string)answer["StatusNo"], (string)answer["Message"]));
            Assert.Equal(before, Calls("ma_pr_get_customer_list").Count);
        }

        [Theory]
        [InlineData("21YOUR_SIGN_SALT")]   // the values in the order the mall wrote them, not in the order of their keys
        [InlineData(null)]
        public void Sign_NotMadeOverTheValuesInKeyOrder_IsRefused(string signed)
        {
            var answer = Call(2, "RunErpProcedureCommonFuncForMP", new { AccessToken = signed == null ? "" : Md5(signed), ProName = "ma_pr_tests_signed", Parms = "{\"b\":\"2\",\"a\":\"1\"}" });

            Assert.Equal((false, "鉴权不通过"), ((bool)answer["Success"], (string)answer["Message"]));
            Assert.Empty(Calls("ma_pr_tests_signed"));
        }

        public static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
