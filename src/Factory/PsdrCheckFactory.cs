/*
 * Lazily creates and caches one PsdrCheck for the given version, gated on the entry assembly's
 * signature check. The version argument counts only on the first successful creation; later calls
 * get the cached instance even if they pass another version. A failed check returns null.
 */
using System;
using IXVEVO.OCF.Common.PsdrCheck;
using IXVEVO.OCF.Common.Security;
using IXVEVO.SupportFramework.Common.Utilities;

namespace IXVEVO.OCF.Common.Factory
{
    public static class PsdrCheckFactory
    {
        private static IPsdrCheck _singletonPsdrCheck = null;

        public static IPsdrCheck GetInstance(Version psdrVersionDependency)
        {
            // This runs before the try block, so a null version throws NullReferenceException to
            // the caller instead of being logged.
            string debugMsg = "PsdrCheckFactory.GetInstance(" + psdrVersionDependency.ToString() + ");";
            try
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage(debugMsg + " called.", DebugLog.IndentType.None);
                if (_singletonPsdrCheck is null)
                {
                    if (DLLSecure.IsHPTrustedCaller())
                        _singletonPsdrCheck = new PsdrCheck.PsdrCheck(psdrVersionDependency);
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

            return _singletonPsdrCheck;
        }
    }
}
