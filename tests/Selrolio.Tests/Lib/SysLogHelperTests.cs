using System;
using System.IO;
using Selrolio.Lib.Helper;
using Xunit;

namespace Selrolio.Tests.Lib
{
    public class SysLogHelperTests
    {
        [Fact]
        public void Error_IsWrittenToTheChannelLogFolder()
        {
            var channel = SysLogChannel.GetInstrance(2002, "log01", "2");
            SysLogHelper.Error(channel, "SysLogHelperTests", "数据上传失败");

            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", DateTime.Now.ToString("yyyy-MM-dd"), "2002#log01", "Error.log");
            Assert.True(File.Exists(file), file);
            Assert.Contains("数据上传失败", File.ReadAllText(file));
        }
    }
}
