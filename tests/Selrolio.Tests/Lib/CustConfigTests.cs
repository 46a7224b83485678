using System;
using Selrolio.Lib.Helper;
using Xunit;

namespace Selrolio.Tests.Lib
{
    public class CustConfigTests
    {
        [Fact]
        public void CurrCustConStr_FindsTheBranchConnectionString()
        {
            Assert.Equal(TestConfig.SqlConStr, new CurrCustConStr(TestConfig.Channel).Value);
        }

        [Fact]
        public void CurrCustConStr_RefusesAChannelThatIsNotConfigured()
        {
            TestConfig.Write();
            var ex = Assert.Throws<Exception>(() => new CurrCustConStr(new SysLogChannel(1001, "999", "2")));
            Assert.Contains("1001#999", ex.Message);
        }

        [Fact]
        public void BranchSettingsAreJoinedByCustomerAndBranch()
        {
            TestConfig.Write();
            var br1 = CustConfigHelper.GetCustConfig(1001, "001").Item2;
            var br2 = CustConfigHelper.GetCustConfig(1001, " 002 ").Item2;
            Assert.Equal("1", br1.CustSet.IsEnable);
            Assert.Equal(5000, br1.CustSys.CloudApiQueryCount);
            Assert.Equal("0", br2.CustSet.IsEnable);
            Assert.True(CustConfigHelper.IsLastCustConfig(1001, "002"));
            Assert.False(CustConfigHelper.IsLastCustConfig(1001, "001"));
        }
    }
}
