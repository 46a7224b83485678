/*
 * Holds a log channel for subclasses and gets a DI.BaseDI from ObjectFactoryHelper, passing it
 * that same channel.
 */
using Selrolio.Lib.Helper;

namespace Selrolio.BI
{
    public class BaseBI
    {
        protected SysLogChannel _sysLogChannel;

        protected DI.BaseDI _baseDI;

        public BaseBI(SysLogChannel sysLogChannel)
        {
            _sysLogChannel = sysLogChannel;

            // Both fields are set here, so they are ready before any subclass constructor body
            // runs.
            _baseDI = ObjectFactoryHelper<DI.BaseDI>.GetInstrance(sysLogChannel);
        }


    }
}
