using IXVEVO.OCF.Common.Factory;
using IXVEVO.OCF.Common.Utils;
using System;

namespace Example
{
    // Calls the library as a Support Assistant module does. The factories serve only callers
    // signed by the maker: this program is not, so it is told so.
    class Program
    {
        static void Main(string[] args)
        {
            // With IXVEVO_DEBUG set to 1, this writes a begin line with the library version to
            // standard error.
            Log.Init();

            var adsService = AdsServiceFactory.GetInstance();
            Console.WriteLine("AdsService: " + (adsService == null ? "no instance (caller not signed by the maker)" : "instance"));
            if (adsService != null)
            {
                // Keyed by serial number: the host PC plus each registered device.
                foreach (var device in adsService.GetAttributes().Values)
                    Console.WriteLine("  " + device.SerialNumber + ": product " + device.ProductNumber + ", primary " + device.PrimaryDevice +
                        ", warranty " + device.WSD + " - " + device.WED + ", ink levels " + device.InkLevels);
            }

            // IsCompatibleVersion depends on this version. In the tests, an older installed one
            // gives false.
            var psdrCheck = PsdrCheckFactory.GetInstance(new Version(1, 0, 0, 0));
            Console.WriteLine("PsdrCheck: " + (psdrCheck == null ? "no instance (caller not signed by the maker)" : "instance"));
            if (psdrCheck != null)
                Console.WriteLine("  installed " + psdrCheck.IsInstalled + ", compatible version " + psdrCheck.IsCompatibleVersion);
        }
    }
}
