// Stand-in for the maker's framework library IXVEVO.SupportFramework.Common (not served by any registry):
// loads the listed dlls from the framework folder when the runtime cannot find them.
using IXVEVO.SupportFramework.Common.AppProperties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace IXVEVO.SupportFramework.Common.Utilities
{
    public static class CommonAssemblyLoader
    {
        public static void Initialize(List<string> requiredDlls)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string dllName = new AssemblyName(args.Name).Name + ".dll";
                return requiredDlls.Contains(dllName) ? Assembly.LoadFrom(Path.Combine(SupportAssistantCommon.FrameworkPath, dllName)) : null;
            };
        }
    }
}
