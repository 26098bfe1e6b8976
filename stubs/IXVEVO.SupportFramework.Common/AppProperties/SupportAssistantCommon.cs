// Stand-in for the maker's framework library IXVEVO.SupportFramework.Common (not served by any registry):
// the framework's folder, that is the folder that holds this library.
using System.IO;

namespace IXVEVO.SupportFramework.Common.AppProperties
{
    public static class SupportAssistantCommon
    {
        public static string FrameworkPath
        {
            get
            {
                return Path.GetDirectoryName(typeof(SupportAssistantCommon).Assembly.Location);
            }
        }
    }
}
