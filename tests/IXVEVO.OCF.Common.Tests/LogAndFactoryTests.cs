/*
 * Checks that Log.Init writes a begin line with the library version when debug is on, and that an
 * unsigned caller gets no instance from either factory.
 */
using IXVEVO.OCF.Common.Factory;
using IXVEVO.OCF.Common.Utils;
using System;
using System.IO;
using Xunit;

namespace IXVEVO.OCF.Common.Tests
{
    public class LogAndFactoryTests
    {
        [Fact]
        public void Init_WithDebugOn_LogsBeginLineWithLibraryVersion()
        {
            var oldError = Console.Error;
            var error = new StringWriter();
            // DebugLog turns debug on only when this variable is exactly "1"; messages then go to
            // standard error, which the test captures.
            Environment.SetEnvironmentVariable("IXVEVO_DEBUG", "1");
            try
            {
                Console.SetError(error);
                Log.Init();
            }
            finally
            {
                Console.SetError(oldError);
                Environment.SetEnvironmentVariable("IXVEVO_DEBUG", null);
            }

            string version = typeof(Log).Assembly.GetName().Version.ToString();
            // The log name joins the library name with the entry process name, testhost under the
            // test runner.
            Assert.Contains("IXVEVO.OCF.Common - testhost: ============Begin IXVEVO.OCF.Common v" + version + "============", error.ToString());
        }

        [Fact]
        public void Factories_CallerNotSignedByMaker_GetNoInstance()
        {
            // The test host is not signed by the maker, so both factories refuse it and return
            // null.
            Assert.Null(AdsServiceFactory.GetInstance());
            Assert.Null(PsdrCheckFactory.GetInstance(new Version(1, 0, 0, 0)));
        }
    }
}
