using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Selrolio.BI.ZhongTai;
using Selrolio.Lib.Helper;
using Xunit;
using static Selrolio.Tests.BI.MerchantAssistantHost;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// ZhongTaiBI against the cloud's stand-in, which plays ZhongTai's API (ZhongTaiApiHost) for a branch in ZhongTai mode.
    /// </summary>
    public class ZhongTaiBITests
    {
        [Fact]
        public void CardExVo_AnswersTheFieldsZhongTaiGives_AskedAsTheShopOfTheCashierLogin()
        {
            var custSet = CustConfigHelper.GetCustConfig(TestConfig.Channel).Item2.CustSet;
            Exec("insert or replace into stub_procedures values('zt_pr_get_config', 'select ''K1'' as key, ''M1'' as mid')");
            string api = Path.Combine(CloudStandIn.Data, "epr", "plugin", "fans", "card");
            Directory.CreateDirectory(api);
            File.WriteAllText(Path.Combine(api, "getCardExVoByCardId"), "{\"code\":0,\"msg\":\"ok\",\"data\":{\"cardId\":\"C1\",\"balance\":12.5,\"show\":[\"balance\"]}}");
            // the login that the instance starts in the background: each branch's cashier, then ZhongTai's shop
            CloudStandIn.Serve("api/base/ClientSync/GetBranchInfoList", "[{\"BranchId\":\"001\",\"BranchName\":\"B\"}]");
            CloudStandIn.Serve("api/PDA/PDAApi/GetPayAccountCode", "{\"CashierNo\":\"C9\",\"CashierName\":\"N\"}");
            Directory.CreateDirectory(Path.Combine(CloudStandIn.Data, "epr", "plugin", "common", "login"));
            File.WriteAllText(Path.Combine(CloudStandIn.Data, "epr", "plugin", "common", "login", "mLoginAndSyn"), "{\"code\":0,\"data\":{\"shopMessageVO\":{\"merchantAdminId\":77}}}");
            custSet.IsZhongTai = "1";
            try
            {
                var answer = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(TestConfig.Channel).ZhongTaiGetCardExVo();

                Assert.True(answer.Success);
                Assert.Equal(JObject.Parse("{\"cardId\":\"C1\",\"balance\":12.5,\"show\":[\"balance\"]}"), JObject.Parse(JsonHelper.ToJsonStr(answer.Data)), JToken.EqualityComparer);
                Assert.Equal("77", (string)CloudStandIn.Requests().Last(x => (string)x["path"] == "/epr/plugin/fans/card/getCardExVoByCardId")["headers"]["shopAdminId"]);
            }
            finally
            {
                custSet.IsZhongTai = null;
            }
        }
    }
}
