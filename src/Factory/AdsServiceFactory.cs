/*
 * Lazily creates one AdsService and caches it in a static field, but only when the signature check
 * on the entry assembly passes. If the check fails or anything throws, the field stays null and
 * null is returned, so a later call runs the check again. Once an instance exists, it is returned
 * without rechecking.
 */
using IXVEVO.OCF.Common.AdsService;
using IXVEVO.OCF.Common.Security;
using IXVEVO.SupportFramework.Common.Utilities;
using System;

namespace IXVEVO.OCF.Common.Factory
{
    public static class AdsServiceFactory
    {
        private static IAdsService _singletonAdsService = null;

        public static IAdsService GetInstance()
        {
            string debugMsg = "AdsServiceFactory.GetInstance()";
            try
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage(debugMsg + " called.", DebugLog.IndentType.None);
                if (_singletonAdsService is null)
                {
                    // The instance is created only when this returns true; on false, the reason is
                    // logged in debug mode.
                    if (DLLSecure.IsHPTrustedCaller())
                    {
                        _singletonAdsService = new AdsService.AdsService();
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

            return _singletonAdsService;
        }
    }
}
