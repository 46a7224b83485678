using System.Collections.Generic;
using Selrolio.Lib.Helper;
using Selrolio.Model.Sys.DBHelp;
using Xunit;

namespace Selrolio.Tests.Lib
{
    public class DBDataSourceHelperTests
    {
        [Fact]
        public void GetPageSql_NumbersRowsBySortAndSkipsEarlierPages()
        {
            var helper = DBDataSourceHelper.GetInstrance(TestConfig.Channel);
            Assert.Same(helper, DBDataSourceHelper.GetInstrance(TestConfig.Channel));

            string single = helper.GetPageSql("select * from t_bd_item_info", new PageInfoParam { PageIndex = 2, PageSize = 20, SortField = "item_no", SortDirection = true });
            Assert.Contains("row_number() over (order by item_no asc ) as rn", single);
            Assert.Contains("select top 20 * from (", single);
            Assert.EndsWith("where rn >40 order by rn", single);

            string multi = helper.GetPageSql("select * from t_bd_item_info", new PageInfoParam
            {
                PageIndex = 0,
                PageSize = 10,
                SortInfo = new Dictionary<string, bool> { { "item_clsno", true }, { "item_no", false } }
            });
            Assert.Contains("order by item_clsno asc ,item_no desc ", multi);
            Assert.EndsWith("where rn >0 order by rn", multi);
        }
    }
}
