// Stand-in for the maker's framework library IXVEVO.SupportFramework.Common (not served by any registry):
// the debug log. Debug is on when the environment variable IXVEVO_DEBUG is 1; messages go to standard error.
using System;

namespace IXVEVO.SupportFramework.Common.Utilities
{
    public static class DebugLog
    {
        public enum IndentType
        {
            None
        }

        private static string _logName = string.Empty;

        public static bool IsDebug
        {
            get
            {
                return Environment.GetEnvironmentVariable("IXVEVO_DEBUG") == "1";
            }
        }

        // The two flags are the maker's; the one caller passes false, false and the stand-in has no use for them.
        public static void Init(string logName, bool flag1, bool flag2)
        {
            _logName = logName;
        }

        public static void LogDebugMessage(string message, IndentType indentType)
        {
            Console.Error.WriteLine(_logName + ": " + message);
        }
    }
}
