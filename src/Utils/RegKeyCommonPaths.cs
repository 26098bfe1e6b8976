/*
 * Holds registry paths under the local machine hive, each built with Path.Combine from the one
 * above it. Static field initializers run in textual order, so reordering them would combine with
 * null. If HelperFactory.GetInstance returns null, the initializer throws, and every use of the
 * class then raises TypeInitializationException.
 */
using IXVEVO.OCF.Common.EntryAssembly;
using IXVEVO.OCF.Common.Factory;
using System.IO;

namespace IXVEVO.OCF.Common.Utils
{
    // +++++ HKEY_LOCAL_MACHINE\Software +++++
    static class RegKeyCommonPaths
    {
        public static string HKLM_Software = @"SOFTWARE";
        public static string HKLM_Software_64Bits = Path.Combine(HKLM_Software, HelperFactory.GetInstance().Get64BitsPath());
        public static string HKLM_Software_HP = Path.Combine(HKLM_Software_64Bits, HelperFactory.GetInstance().GetHPPath());
        public static string HKLM_HPActiveSupport = Path.Combine(HKLM_Software_HP, @"HPActiveSupport");
        /// <summary>
        /// On a 64-bit system with the version flag set, this gives
        /// SOFTWARE\Wow6432Node\IXVEVO\HPActiveSupport\Devices.
        /// </summary>
        public static string HKLM_HPActiveSupport_Devices = Path.Combine(HKLM_HPActiveSupport, @"Devices");
        public static string HKLM_HPActiveSupport_HPSF = Path.Combine(HKLM_HPActiveSupport, @"HPSF");
        public static string HKLM_HPActiveSupport_Resources = Path.Combine(HKLM_HPActiveSupport, @"Resources");
        public static string HKLM_HPActiveSupport_Resources_Assembly = Path.Combine(HKLM_HPActiveSupport_Resources, EntryAssemblyInfo.GetEntryAssemblyName);
        public static string HKLM_HPActiveSupport_HPSF_Warranty = Path.Combine(HKLM_HPActiveSupport_HPSF, @"Warranty");
    }
}
