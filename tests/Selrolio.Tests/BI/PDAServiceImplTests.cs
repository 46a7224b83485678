using System;
using System.IO;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using Newtonsoft.Json.Linq;
using Selrolio.BI.ServerCore;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys;
using Selrolio.Tests.Lib;
using Xunit;

namespace Selrolio.Tests.BI
{
    /// <summary>
    /// The handheld REST service hosted as the program hosts it (/kmservice); the ERP's procedures are answered by the stand-in.
    /// </summary>
    public class PDAServiceImplTests : IClassFixture<PDAServiceImplTests.Host>
    {
        public class Host : IDisposable
        {
            public readonly string Url = "http://127.0.0.1:" + RESTServiceHelperTests.FreePort() + "/kmservice";
            private readonly WebServiceHost _host;

            public Host()
            {
                TestConfig.Write();
                Exec("create table if not exists pdatest_down_stamp(table_no varchar(50), row_version varchar(50))");
                Exec("insert into pdatest_down_stamp values('pdatest_item','0x00A1')");
                Exec("insert or replace into stub_procedures values('pda_pr_get_down_stamp','select row_version from pdatest_down_stamp where table_no = @table_No')");
                Exec("insert or replace into stub_procedures values('ss_pr_regedit_cash','select ''P'' || @ss_no as cash_no')");
                _host = RESTServiceHelper.CreateOrStartWebHost(typeof(IPDAService), typeof(PDAServiceImpl), Url);
            }

            public void Dispose()
            {
                RESTServiceHelper.StopWebHost(_host);
            }
        }

        private const string Token = "1001#001";
        private readonly string _url;

        public PDAServiceImplTests(Host host)
        {
            _url = host.Url;
        }

        [Fact]
        public void GetRowVersion_AnswersTheErpStampOfTheTable()
        {
            var r = Post("GetRowVersion", Token, "{\"TableName\":\"pdatest_item\"}");

            Assert.Equal((true, "0", "0x00A1"), (r.Success, r.StatusNo, r.Data as string));
        }

        [Fact]
        public void GetRowVersion_WithoutAStampForTheTable_Fails()
        {
            var r = Post("GetRowVersion", Token, "{\"TableName\":\"pdatest_none\"}");

            Assert.Equal((false, "-11", null), (r.Success, r.StatusNo, r.Data as string));
        }

        [Fact]
        public void RegeditCash_ReturnsTheTillNumberTheErpAssigns()
        {
            var r = Post("RegeditCash", Token, "{\"ss_no\":\"SS07\",\"branch_no\":\"001\"}");

            Assert.Equal((true, "PSS07"), (r.Success, r.Data as string));
            Assert.Equal("{\"ss_no\": \"SS07\", \"cash_no\": null}", Scalar("select params from stub_calls where name = 'ss_pr_regedit_cash' order by id desc"));
        }

        [Fact]
        public void GetBitClientInfoList_AnswersTheColumnsOfTheErpRows()
        {
            Exec("create table if not exists pdatest_client(supcust_no varchar(20), sup_name varchar(50), sup_tel varchar(20))");
            Exec("delete from pdatest_client");
            Exec("insert into pdatest_client values('C01', 'Corner shop', '555-0101'), ('C02', 'Canteen', '555-0102')");
            Exec("insert or replace into stub_procedures values('pda_pr_get_client_info','select * from pdatest_client order by supcust_no')");

            var r = Post("GetBitClientInfoList", Token, "{\"row_version\":\"-1\"}");
            var rows = (JArray)r.Data;

            Assert.True(r.Success, r.Message);
            Assert.Equal(("C01", "Corner shop", "555-0101"), ((string)rows[0]["supcust_no"], (string)rows[0]["sup_name"], (string)rows[0]["sup_tel"]));
            Assert.Equal(("C02", "Canteen"), ((string)rows[1]["supcust_no"], (string)rows[1]["sup_name"]));
        }

        [Fact]
        public void CallsWithoutTokens_AreRefusedBeforeTheErpIsAsked()
        {
            var noHeader = Post("GetRowVersion", null, "{\"TableName\":\"pdatest_item\"}");
            var noAccessToken = Post("GetBitItemBarcodeList", Token, "{\"access_token\":\"\"}");

            Assert.Equal((false, "-9", "请传入token"), (noHeader.Success, noHeader.StatusNo, noHeader.Message));
            Assert.Equal((false, "-9", "access_token is IsNullOrWhiteSpace"), (noAccessToken.Success, noAccessToken.StatusNo, noAccessToken.Message));
            Assert.Equal("0", Scalar("select count(*) from stub_calls where name = 'pda_pr_get_item_barcode'"));
        }

        [Fact]
        public void SelfServiceCardBalance_IsPublished_AndThePagedItemDownloadAnswersItsPage()
        {
            Exec("insert or replace into stub_procedures values('ss_Pr_get_cardbalanch','select 66.5 as card_balance, @vip_no as cardno')");
            Exec("insert or replace into stub_procedures values('pda_pr_get_item_info_app','select 3 as flow_id, 30 as item_id, ''I30'' as item_no, 2 as TotalPages, @PageSize + 1 as TotalRecords')");
            CacheHelper.Set(TestConfig.Channel, "pda-tests-access-token", new ReturnModel<string> { Success = true, StatusNo = "-100" }, DateTime.Now.AddHours(2));

            var balance = Post("GetCardBalanch", Token, "{\"vip_no\":\"V001\"}");
            var page = Post("GetAllItemInfoList", Token, "{\"access_token\":\"pda-tests-access-token\",\"category\":\"item\",\"currpageindex\":\"2\",\"pagesize\":\"2\"}");

            Assert.Equal((true, 66.5m, "V001"), (balance.Success, (decimal)((JObject)balance.Data)["card_balance"], (string)((JObject)balance.Data)["cardno"]));
            var data = (JObject)page.Data;
            Assert.True(page.Success, page.Message);
            Assert.Equal((2, 2, 3, "I30"), ((int)data["curpageindex"], (int)data["totalpage"], (int)data["totalrecord"], (string)data["itemlist"][0]["item_no"]));
        }

        [Fact]
        public void InserOrderAndCost_ChargesTheMemberCardOnce_AndWritesTheSale()
        {
            Exec("create table if not exists pos_t_saless_master(sheet_no varchar(20), branch_no varchar(10), sale_amt decimal(18,2), vip_no varchar(20), cashier_no varchar(10),"
                + " oper_date datetime, cash_no varchar(10), up_flag varchar(2), memo varchar(50), sale_way varchar(2), source_sheetno varchar(20))");
            Exec("create table if not exists pos_t_saless_detail(sheet_no varchar(20)); create table if not exists pos_t_payss_detail(sheet_no varchar(20))");
            Exec("create table if not exists pos_t_saless_master_bak(sheet_no varchar(20), up_flag varchar(2))");
            Exec("create table if not exists pos_t_order_result(SheetNo varchar(30), AppToXiangQianOrderNo varchar(30), FlowNo varchar(30), VipNo varchar(20), NewJf varchar(20), TotalJf varchar(20), Ret varchar(2), Msg varchar(200))");
            Exec("insert or replace into stub_procedures values('ss_pr_insert_vip_cost', 'select ''1'' as ret, ''ok'' as msg')");
            Exec("insert or replace into stub_procedures values('ss_pr_insert_pos_sale_re', 'select ''F'' || @sheet_no as flow_no, ''V9'' as vip_no, ''3'' as new_jf, ''1203'' as total_jf, ''1'' as ret, ''转单成功，流水号已生成'' as msg')");

            var r = Post("InserOrderAndCost", Token, "{\"MaPrInsertVipCostModel\":{\"CardNo\":\"V9\",\"OrderNo\":\"XS0201\",\"PayAmt\":10,\"BranchNo\":\"001\"},"
                + "\"MaPrInsertPosSaleModel\":{\"SalesMaster\":{\"SheetNo\":\"XS0201\",\"BranchNo\":\"001\",\"SaleAmt\":10},\"SalesDetail\":[],\"SalesPayDetail\":[]}}");

            Assert.Equal((true, "FXS0201"), (r.Success, (string)((JObject)r.Data)["flow_no"]));
            Assert.Equal("1", Scalar("select count(*) from stub_calls where name = 'ss_pr_insert_vip_cost' and params like '%XS0201%'"));
            Assert.Equal("1", Scalar("select count(*) from pos_t_saless_master where sheet_no = 'XS0201'"));
        }

        private ReturnModel<object> Post(string operation, string token, string json)
        {
            var request = (HttpWebRequest)WebRequest.Create(_url + "/" + operation);
            request.Method = "POST";
            request.ContentType = "application/json";
            if (token != null)
            {
                request.Headers.Add("token", token);
            }
            byte[] body = Encoding.UTF8.GetBytes(json);
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return JsonHelper.ToJsonT<ReturnModel<object>>(reader.ReadToEnd());
            }
        }

        private static string Scalar(string sql)
        {
            return DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteScalar<string>(TestConfig.SqlConStr, sql);
        }

        private static void Exec(string sql)
        {
            DBDataSourceHelper.GetInstrance(TestConfig.Channel).ExecuteNonQuery(TestConfig.SqlConStr, sql);
        }
    }
}
