using System.Reflection;

namespace IXVEVO.OCF.Common.EntryAssembly
{
    static class EntryAssemblyInfo
    {
        public static Assembly GetEntryAssembly { get; private set; } = Assembly.GetEntryAssembly();
        public static string GetEntryAssemblyFullName { get; private set; } = GetEntryAssembly.ManifestModule.Name;
        public static string GetEntryAssemblyName { get; private set; } = GetEntryAssemblyFullName.Split(new char[] { '.' })[0];
        public static string GetEntryAssemblyLocation { get; private set; } = GetEntryAssembly.Location;
        public static string GetAssemblyVersion { get; private set; } = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}
