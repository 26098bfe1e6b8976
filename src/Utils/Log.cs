/*
 * Starts DebugLog under a name made from the namespace and the entry module name, for example
 * "IXVEVO.OCF.Common - App" for App.exe. In debug mode it then logs a banner with this assembly's
 * version.
 */
using IXVEVO.OCF.Common.EntryAssembly;
using IXVEVO.SupportFramework.Common.Utilities;

namespace IXVEVO.OCF.Common.Utils
{
    public static class Log
    {
        public static void Init()
        {
            string ns = "IXVEVO.OCF.Common";
            string name = EntryAssemblyInfo.GetEntryAssemblyName;
            DebugLog.Init(ns + " - " + name, false, false);
            if (DebugLog.IsDebug)
                DebugLog.LogDebugMessage("============Begin " + ns + " v" + EntryAssemblyInfo.GetAssemblyVersion + "============", DebugLog.IndentType.None);
        }
    }
}
