/*
 * Checks that AdsService builds one attribute set for the host PC and one for each device subkey,
 * using a registry tree laid for the test. The PC takes its Support Assistant version and SysID
 * from the HPActiveSupport key. Warranty dates come from HPSF\Warranty, or from that key's subkey
 * named after the device.
 */
using System;
using System.Linq;
using Xunit;

namespace IXVEVO.OCF.Common.Tests
{
    public class AdsServiceTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes a fresh instance after each test, so the laid tree is deleted even when
        /// an assertion fails.
        /// </summary>
        public void Dispose()
        {
            SupportAssistantRegistry.Remove();
        }

        [Fact]
        public void GetAttributes_ReadsHostPcAndEachRegisteredDeviceFromTheRegistry()
        {
            using (var root = SupportAssistantRegistry.Lay())
            {
                // Values set directly on Devices describe the host PC. Each subkey of Devices is
                // one further device, named by its serial number.
                using (var host = root.CreateSubKey("Devices"))
                {
                    host.SetValue("SerialNumber", "PC12345");
                    host.SetValue("Windows", "10.0.19045");
                    host.SetValue("ProductNumber", "PC-1");
                    host.SetValue("EOSDate2", "2031-05-01");
                }
                using (var printer = root.CreateSubKey(@"Devices\PRN001"))
                {
                    printer.SetValue("ProductNumber", "PRN-1");
                    printer.SetValue("MASL", "masl-1");
                    printer.SetValue("PCount", "120");
                    // A value "part:level" comes back as "COLOR,level,part": Ink_Cyan=CN046A:60
                    // gives CYAN,60,CN046A, and Toner_Black=CF410A:25 gives BLACK,25,CF410A.
                    printer.SetValue("Ink_Cyan", "CN046A:60");
                    printer.SetValue("Toner_Black", "CF410A:25");
                }
                using (var scanner = root.CreateSubKey(@"Devices\SCN002"))
                    scanner.SetValue("ProductNumber", "SCN-2");
                // Values on the Warranty key itself belong to the host PC; a subkey named by
                // serial number belongs to that device.
                using (var warranty = root.CreateSubKey(@"HPSF\Warranty"))
                {
                    warranty.SetValue("CED", "2026-01-01");
                    warranty.SetValue("WED", "2027-01-01");
                    warranty.SetValue("WSD", "2025-01-01");
                    warranty.SetValue("Born_On_Date", "2024-12-24");
                }
                using (var printerWarranty = root.CreateSubKey(@"HPSF\Warranty\PRN001"))
                {
                    printerWarranty.SetValue("CED", "2026-02-02");
                    printerWarranty.SetValue("WED", "2028-02-02");
                    printerWarranty.SetValue("WSD", "2025-02-02");
                    printerWarranty.SetValue("Born_On_Date", "2024-11-11");
                }
            }

            var attributes = new AdsService.AdsService().GetAttributes();

            // Three entries: the host PC keyed by its SerialNumber value, and the two subkeys of
            // Devices.
            Assert.Equal(3, attributes.Count);
            var pc = attributes["PC12345"];
            Assert.Equal("true", pc.PrimaryDevice);
            // These two come from the values Lay wrote on HPActiveSupport, not from Devices.
            Assert.Equal("9.2.1.0", pc.HPSAVersion);
            Assert.Equal("SYS-4711", pc.SysID);
            Assert.Equal("10.0.19045", pc.WinVersion);
            Assert.Equal("PC-1", pc.ProductNumber);
            Assert.Equal("2031-05-01", pc.EOSDate);
            // The order is BOD, CED, WED, WSD, filled from Born_On_Date, CED, WED and WSD on the
            // Warranty key.
            Assert.Equal(new[] { "2024-12-24", "2026-01-01", "2027-01-01", "2025-01-01" }, new[] { pc.BOD, pc.CED, pc.WED, pc.WSD });

            // Mono keeps registry key names lowercased, so serial numbers read from subkey names come back so.
            var printerAttributes = attributes["prn001"];
            Assert.Equal("false", printerAttributes.PrimaryDevice);
            Assert.Equal("PRN-1", printerAttributes.ProductNumber);
            Assert.Equal("masl-1", printerAttributes.MASL);
            Assert.Equal("120", printerAttributes.PCount);
            // Mono lists a key's values in an order of its own, and the levels are numbered in that order.
            var inkLevels = printerAttributes.InkLevels.Split('&');
            Assert.Equal(new[] { "s[0]=", "s[1]=" }, inkLevels.Select(level => level.Substring(0, 5)));
            Assert.Equal(new[] { "BLACK,25,CF410A", "CYAN,60,CN046A" }, inkLevels.Select(level => level.Substring(5)).OrderBy(level => level));
            // For the printer's own warranty subkey, BOD comes back empty while the other three
            // dates are read.
            Assert.Equal(new[] { "", "2026-02-02", "2028-02-02", "2025-02-02" }, new[] { printerAttributes.BOD, printerAttributes.CED, printerAttributes.WED, printerAttributes.WSD });

            var scannerAttributes = attributes["scn002"];
            Assert.Equal("SCN-2", scannerAttributes.ProductNumber);
            // A device with no ink or toner values gets an empty string rather than null.
            Assert.Equal("", scannerAttributes.InkLevels);
            // With no warranty subkey of its own, all four dates stay null rather than taking the
            // host's.
            Assert.Equal(new string[] { null, null, null, null }, new[] { scannerAttributes.BOD, scannerAttributes.CED, scannerAttributes.WED, scannerAttributes.WSD });
        }
    }
}
