using IXVEVO.OCF.Common.Factory;
using IXVEVO.OCF.Common.Utils;
using Microsoft.Win32;
using System.Reflection;

namespace IXVEVO.OCF.Common.Tests
{
    // Lays the HPActiveSupport key as Support Assistant 9 on a 64-bit system leaves it, and begins behind the
    // signature check: the test host is not signed by the maker, so HelperFactory's singleton is put in directly.
    internal static class SupportAssistantRegistry
    {
        /// <summary>
        /// Wow6432Node is where a 64-bit system keeps the keys of 32-bit programs.
        /// </summary>
        public const string HPActiveSupportKey = @"SOFTWARE\Wow6432Node\IXVEVO\HPActiveSupport";

        public static RegistryKey Lay()
        {
            // Removing first keeps values from an earlier test out of this one.
            Remove();
            var key = Registry.LocalMachine.CreateSubKey(HPActiveSupportKey);
            key.SetValue("Version", "9.2.1.0");
            key.SetValue("SysID", "SYS-4711");
            // The name must match HelperFactory's private field. If it is renamed, GetField gives
            // null and this line throws.
            typeof(HelperFactory).GetField("_singletonHelper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Helper());
            return key;
        }

        public static void Remove()
        {
            // false lets Remove run when nothing is laid. The whole maker tree goes, not just
            // HPActiveSupport.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Wow6432Node\IXVEVO", false);
        }
    }
}
