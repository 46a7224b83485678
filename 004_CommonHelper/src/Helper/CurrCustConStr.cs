/*
 * Looks up the SQL connection string for a log channel once, when the object is built, from the
 * channel's customer config. A channel with no config throws, and the message names the channel
 * value.
 */
using Selrolio.Model.Sys;

namespace Selrolio.Lib.Helper
{
    public class CurrCustConStr
    {
        public string Value;

        protected SysLogChannel _sysLogChannel;

        public CurrCustConStr(SysLogChannel sysLogChannel)
        {

            this._sysLogChannel = sysLogChannel;

            var cc = CustConfigHelper.GetCustConfig(_sysLogChannel);
            if (cc == null)
            {
                throw new System.Exception("助手通道值" + _sysLogChannel?.Channel + "未配置");
            }
            this.Value = cc.Item2.SqlConStr;
        }
    }
}
