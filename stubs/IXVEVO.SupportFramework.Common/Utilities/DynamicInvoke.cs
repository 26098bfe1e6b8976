// Stand-in for the maker's framework library IXVEVO.SupportFramework.Common (not served by any registry):
// calls a public method or property getter of a class by name.
using System.Reflection;

namespace IXVEVO.SupportFramework.Common.Utilities
{
    public static class DynamicInvoke
    {
        // The two flags are the maker's; the one caller passes false, false and the stand-in has no use for them.
        public static object Invoke(string assemblyName, string className, string methodName, object arguments, object classObject, bool flag1, bool flag2)
        {
            var type = Assembly.Load(assemblyName).GetType(className, true);
            var flags = BindingFlags.Public | (classObject == null ? BindingFlags.Static : BindingFlags.Instance);

            var property = type.GetProperty(methodName, flags);
            if (property != null)
                return property.GetValue(classObject);

            object[] args = arguments == null ? new object[0] : (arguments as object[] ?? new object[] { arguments });
            return type.GetMethod(methodName, flags).Invoke(classObject, args);
        }
    }
}
