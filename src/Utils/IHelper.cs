/*
 * Internal helper for framework paths, 64-bit system and process checks, and calling framework
 * classes by name.
 */
namespace IXVEVO.OCF.Common.Utils
{
    interface IHelper
    {
        string GetHPPath();

        string Get64BitsPath();

        bool Is64BitsSystem { get; }

        bool Is64BitsProcess { get; }

        T InvokeHPFrameworkCommon<T>(string className, string methodName, object arguments = null, object classObject = null);
    }
}
