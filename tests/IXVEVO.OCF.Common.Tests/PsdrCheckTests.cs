/*
 * Checks PsdrCheck against a PrintScanDoctor.dll built on the fly in the framework folder. Each
 * test lays the registry and Helper singleton first and removes both, with the dll, afterwards. It
 * also checks that the PSDRPresent flag is written to and removed from the entry assembly's
 * Resources key.
 */
using IXVEVO.SupportFramework.Common.AppProperties;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace IXVEVO.OCF.Common.Tests
{
    public class PsdrCheckTests : IDisposable
    {
        /// <summary>
        /// The version given to the generated dll and asked for by the compatible check.
        /// </summary>
        private static readonly Version WantedVersion = new Version(4, 2, 0, 7);

        // On Linux the backslashes are part of one file name in the framework folder, as PsdrCheck builds it.
        private readonly string _psdrDllPath = Path.Combine(SupportAssistantCommon.FrameworkPath, @"Modules\PSDR\PrintScanDoctor.dll");

        /// <summary>
        /// Lay's returned key handle is not needed here, so it is disposed at once; the registry
        /// tree and Helper singleton stay in place.
        /// </summary>
        public PsdrCheckTests()
        {
            SupportAssistantRegistry.Lay().Dispose();
        }

        /// <summary>
        /// File.Delete does not throw for a missing file, so this also works after a test has
        /// already deleted the dll.
        /// </summary>
        public void Dispose()
        {
            File.Delete(_psdrDllPath);
            SupportAssistantRegistry.Remove();
        }

        /// <summary>
        /// Emits an empty assembly carrying only a name and version, saves it to the temp folder,
        /// then moves it to the path PsdrCheck reads. File.Move throws if the target exists, so a
        /// dll left from earlier must be gone first.
        /// </summary>
        private void LayPrintScanDoctor(Version version)
        {
            var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PrintScanDoctor") { Version = version }, AssemblyBuilderAccess.Save, Path.GetTempPath());
            builder.DefineDynamicModule("PrintScanDoctor", "PrintScanDoctor.dll");
            builder.Save("PrintScanDoctor.dll");
            File.Move(Path.Combine(Path.GetTempPath(), "PrintScanDoctor.dll"), _psdrDllPath);
        }

        [Fact]
        public void IsInstalledAndIsCompatibleVersion_FollowThePrintScanDoctorInTheFrameworkFolder()
        {
            LayPrintScanDoctor(WantedVersion);
            var wanted = new PsdrCheck.PsdrCheck(WantedVersion);
            Assert.True(wanted.IsInstalled);
            Assert.True(wanted.IsCompatibleVersion);

            var other = new PsdrCheck.PsdrCheck(new Version(4, 3, 0, 0));
            Assert.True(other.IsInstalled);
            Assert.False(other.IsCompatibleVersion);

            // With no file, both properties are false, so compatibility never holds without
            // installation.
            File.Delete(_psdrDllPath);
            var absent = new PsdrCheck.PsdrCheck(WantedVersion);
            Assert.False(absent.IsInstalled);
            Assert.False(absent.IsCompatibleVersion);
        }

        [Fact]
        public void PSDRPresentKey_IsWrittenAndRemovedUnderTheEntryAssemblysResourcesKey()
        {
            // Named after the entry assembly, testhost here; PsdrCheck writes only under an
            // existing key of this name.
            string resourcesKey = SupportAssistantRegistry.HPActiveSupportKey + @"\Resources\testhost";
            Registry.LocalMachine.CreateSubKey(resourcesKey).Dispose();
            LayPrintScanDoctor(WantedVersion);
            var psdrCheck = new PsdrCheck.PsdrCheck(WantedVersion);

            // With null, the flag follows the installed dll and becomes "True"; the value is
            // stored as text.
            psdrCheck.SetPSDRPresentKey(null);
            Assert.Equal("True", Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + resourcesKey, "PSDRPresent", null));
            // A given bool wins over the file check, so false is written even though the dll is
            // present.
            psdrCheck.SetPSDRPresentKey(false);
            Assert.Equal("False", Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + resourcesKey, "PSDRPresent", null));
            psdrCheck.RemovePSDRPresentKey();
            Assert.Null(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + resourcesKey, "PSDRPresent", null));

            // Without the entry assembly's Resources key both calls give up quietly and create nothing.
            Registry.LocalMachine.DeleteSubKeyTree(resourcesKey);
            psdrCheck.SetPSDRPresentKey(true);
            psdrCheck.RemovePSDRPresentKey();
            Assert.Null(Registry.LocalMachine.OpenSubKey(resourcesKey));
        }
    }
}
