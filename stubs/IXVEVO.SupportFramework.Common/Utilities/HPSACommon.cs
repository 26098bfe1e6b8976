// Stand-in for the maker's framework library IXVEVO.SupportFramework.Common (not served by any registry):
// which version of the Support Assistant is installed, read from the registry.
using Microsoft.Win32;

namespace IXVEVO.SupportFramework.Common.Utilities
{
    public static class HPSACommon
    {
        public static bool IsHPSA9OrHigher
        {
            get
            {
                foreach (string keyName in new string[] { @"SOFTWARE\Wow6432Node\IXVEVO\HPActiveSupport", @"SOFTWARE\IXVEVO\HPActiveSupport" })
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
                    {
                        string version = key?.GetValue("Version", string.Empty).ToString() ?? string.Empty;
                        if (int.TryParse(version.Split(new char[] { '.' })[0], out int major) && major >= 9)
                            return true;
                    }
                }
                return false;
            }
        }
    }
}
