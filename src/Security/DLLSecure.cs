/*
 * Gates the factories on a signature check. The static constructor runs once before the first use
 * and initializes the common assembly loader, adding one required DLL name only when the framework
 * version flag is set.
 */
using IXVEVO.OCF.Common.EntryAssembly;
using IXVEVO.SupportFramework.Common.Security;
using IXVEVO.SupportFramework.Common.Utilities;
using System.Collections.Generic;

namespace IXVEVO.OCF.Common.Security
{
    internal static class DLLSecure
    {
        static DLLSecure()
        {
            // Init required dlls for HPSA9.0 compatibility.
            var requiredDlls = new List<string>();
            if (HPSACommon.IsHPSA9OrHigher)
            {
                requiredDlls.AddRange(new string[] {
                    "IXVEVO.SupportFramework.Common.dll"
                });
            }

            CommonAssemblyLoader.Initialize(requiredDlls);
        }

        public static bool IsHPTrustedCaller()
        {
            if (DebugLog.IsDebug)
                DebugLog.LogDebugMessage("Check for signature.", DebugLog.IndentType.None);
            // Checks the file of the process's entry assembly, and runs the check again on every
            // call.
            bool ret = WinTrust.VerifyHPSignature(EntryAssemblyInfo.GetEntryAssemblyLocation);
            if (DebugLog.IsDebug)
                DebugLog.LogDebugMessage("Caller is " + (ret ? "" : "not ") + "signed.", DebugLog.IndentType.None);
            return ret;
        }
    }
}   
