/*
 * Lazily creates one Helper and caches it in a static field, but only when the entry assembly
 * passes the signature check. A failed check or an exception returns null and leaves the field
 * empty for a retry. RegKeyCommonPaths and PsdrCheck call this and use the result directly.
 */
using IXVEVO.OCF.Common.Security;
using System;
using IXVEVO.OCF.Common.Utils;
using IXVEVO.SupportFramework.Common.Utilities;

namespace IXVEVO.OCF.Common.Factory
{
    class HelperFactory
    {
        private static IHelper _singletonHelper = null;

        public static IHelper GetInstance()
        {
            string debugMsg = "HelperFactory.GetInstance();";
            try
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage(debugMsg + " called.", DebugLog.IndentType.None);
                if (_singletonHelper is null)
                {
                    if (DLLSecure.IsHPTrustedCaller())
                    {
                        _singletonHelper = new Helper();
                    }
                    else
                    {
                        if (DebugLog.IsDebug)
                            DebugLog.LogDebugMessage(debugMsg + " failed. Caller is not signed.", DebugLog.IndentType.None);
                    }
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in " + debugMsg + " => " + ex.Message, DebugLog.IndentType.None);
            }

            return _singletonHelper;
        }
    }
}
