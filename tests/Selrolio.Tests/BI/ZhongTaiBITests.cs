using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Selrolio.BI.PDA;
using Selrolio.BI.ZhongTai;
using Selrolio.Lib.Helper;
using Selrolio.Model.Erp.Cyravan;
using Selrolio.Model.Erp.PDA;
using Selrolio.Model.Sys;
using Xunit;
using static Selrolio.Tests.BI.MerchantAssistantHost;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// ZhongTaiBI against the cloud's stand-in, which plays ZhongTai's API (ZhongTaiApiHost) for a branch in ZhongTai mode.
    /// </summary>
    public class ZhongTaiBITests : IDisposable
    {
        private readonly CustSetModel _custSet = CustConfigHelper.GetCustConfig(TestConfig.Channel).Item2.CustSet;

        public ZhongTaiBITests()
        {
            Exec("insert or replace into stub_procedures values('zt_pr_get_config', 'select ''K1'' as key, ''M1'' as mid')");
            // the login that the instance starts in the background: each branch's cashier, then ZhongTai's shop
            CloudStandIn.Serve("api/base/ClientSync/GetBranchInfoList", "[{\"BranchId\":\"001\",\"BranchName\":\"B\"}]");
            CloudStandIn.Serve("api/PDA/PDAApi/GetPayAccountCode", "{\"CashierNo\":\"C9\",\"CashierName\":\"N\"}");
            Directory.CreateDirectory(Path.Combine(CloudStandIn.Data, "epr", "plugin", "common", "login"));
            File.WriteAllText(Path.Combine(CloudStandIn.Data, "epr", "plugin", "common", "login", "mLoginAndSyn"), "{\"code\":0,\"data\":{\"shopMessageVO\":{\"merchantAdminId\":77}}}");
            // the items an uploaded order's lines are looked up in
            Exec("create table if not exists bi_t_item_info(item_id int, item_no varchar(20), item_name varchar(40), item_brand int)");
            Exec("create table if not exists bi_t_item_e(item_id int, sx_flag varchar(2))");
            Exec("create table if not exists bi_t_item_cls(item_clsid int, item_clsno varchar(10), item_flag varchar(2))");
            _custSet.IsZhongTai = "1";
        }

        public void Dispose()
        {
            _custSet.IsZhongTai = null;
        }

        [Fact]
        public void CardExVo_AnswersTheFieldsZhongTaiGives_AskedAsTheShopOfTheCashierLogin()
        {
            string api = Path.Combine(CloudStandIn.Data, "epr", "plugin", "fans", "card");
            Directory.CreateDirectory(api);
            File.WriteAllText(Path.Combine(api, "getCardExVoByCardId"), "{\"code\":0,\"msg\":\"ok\",\"data\":{\"cardId\":\"C1\",\"balance\":12.5,\"show\":[\"balance\"]}}");

            var answer = ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(TestConfig.Channel).ZhongTaiGetCardExVo();

            Assert.True(answer.Success);
            Assert.Equal(JObject.Parse("{\"cardId\":\"C1\",\"balance\":12.5,\"show\":[\"balance\"]}"), JObject.Parse(JsonHelper.ToJsonStr(answer.Data)), JToken.EqualityComparer);
            Assert.Equal("77", (string)CloudStandIn.Requests().Last(x => (string)x["path"] == "/epr/plugin/fans/card/getCardExVoByCardId")["headers"]["shopAdminId"]);
        }

        [Fact]
        public void OrderUpload_OfLinesThatCarryNoCouponAmount_SendsWhatEachLinePaid()
        {
            Exec("insert into bi_t_item_info values(7101,'Z71','Z71 item',0)");
            // a line as order repair reads it back from pos_t_saless_detail_bak: no coupon amount, 2 x 5.00 less 1.50
            var order = new PosTSalessRequest
            {
                salesmaster = new PosTSalessMasterRequest { sheet_no = "Z71S", branch_no = "001" },
                salesdetail = new List<PosTSalessDetailRequest> { new PosTSalessDetailRequest { item_no = "Z71", source_price = 5, sale_price = 5, sale_qty = 2, sale_amt = 8.5m, deduct_amt = 1.5m } },
                salespaydetail = new List<PosTPayssDetailRequest> { new PosTPayssDetailRequest { pay_way = "A", pay_amt = 8.5m } }
            };

            ObjectFactoryHelper<ZhongTaiBI>.GetInstrance(TestConfig.Channel).ZhongTaiOrderUpload(order, "Z71S", "M71", "C9");

            var sent = JObject.Parse((string)CloudStandIn.Requests().Last(x => (string)x["path"] == "/epr/plugin/order/erp/uploadSelfCashOrder")["body"]);
            Assert.Equal(850, (int)sent["reqData"]["goodsDetails"][0]["payMoney"]);
        }

        [Fact]
        public void InserOrderAndCost_PaidByTheMemberCard_UploadsTheOrderToZhongTai()
        {
            Exec("insert into bi_t_item_info values(7201,'Z72','Z72 item',0)");
            string pay = Path.Combine(CloudStandIn.Data, "epr", "plugin", "fans", "memberPay", "cashSelf");
            Directory.CreateDirectory(pay);
            File.WriteAllText(Path.Combine(pay, "memberPay"), "{\"code\":0,\"msg\":\"ok\",\"data\":{\"orderId\":\"ZT72\"}}");

            ObjectFactoryHelper<PDABI>.GetInstrance(TestConfig.Channel).InserOrderAndCost(JsonHelper.ToJsonT<MaPrVipCostAndPayReq>("{\"MaPrInsertVipCostModel\":{\"CardNo\":\"V72\",\"OrderNo\":\"Z72S\",\"PayAmt\":10},"
                + "\"MaPrInsertPosSaleModel\":{\"SalesMaster\":{\"SheetNo\":\"Z72S\",\"VipNo\":\"V72\",\"SaleAmt\":10},\"SalesDetail\":[{\"ItemNo\":\"Z72\",\"SaleQty\":1,\"SalePrice\":10,\"SourcePrice\":10,\"SaleAmt\":10}],\"SalesPayDetail\":[{\"PayWay\":\"D\",\"PayAmt\":10}]}}"));

            Assert.Contains(CloudStandIn.Requests(), x => (string)x["path"] == "/epr/plugin/order/erp/uploadSelfCashOrder" && ((string)x["body"]).Contains("Z72S"));
        }
    }
}
