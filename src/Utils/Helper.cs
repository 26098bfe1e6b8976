/*
 * Supplies registry path segments and calls framework methods by name. GetHPPath and Get64BitsPath
 * return the folder names that RegKeyCommonPaths joins into its paths. InvokeHPFrameworkCommon
 * prefixes the class name with the common namespace, calls DynamicInvoke and casts the result to
 * T, temporarily changing the process's current directory when the version flag is set.
 */
using IXVEVO.SupportFramework.Common.Utilities;
using System;
using System.IO;

namespace IXVEVO.OCF.Common.Utils
{
    internal class Helper: IHelper
    {
        public string GetHPPath()
        {
            return (!HPSACommon.IsHPSA9OrHigher) ? "MellaDor" : "IXVEVO";
        }

        public string Get64BitsPath()
        {
            // This depends on the operating system, not the process. The empty string on a 32-bit
            // system makes Path.Combine add no segment.
            return Is64BitsSystem ? "Wow6432Node" : string.Empty;
        }

        public bool Is64BitsSystem
        {
            get
            {
                return Environment.Is64BitOperatingSystem;
            }
        }

        public bool Is64BitsProcess
        {
            get
            {
                // An 8-byte pointer means the process itself runs as 64-bit.
                return (IntPtr.Size == 8);
            }
        }

        public T InvokeHPFrameworkCommon<T>(string className, string methodName, object arguments = null, object classObject = null)
        {
            object retValue = null;
            string oldCurrentDirectory = null;

            try
            {
                string ns = "IXVEVO.SupportFramework.Common";
                className = ns + "." + className;

                if (HPSACommon.IsHPSA9OrHigher)
                {
                    // We need to move to parent directory because HPSA 9.x
                    // moved common dlls to framework directory
                    oldCurrentDirectory = Directory.GetCurrentDirectory();
                    // The current directory is shared by the whole process; the finally block
                    // restores it even when the call throws.
                    Directory.SetCurrentDirectory("..");
                }

                retValue = DynamicInvoke.Invoke(ns, className, methodName, arguments, classObject, false, false);
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in InvokeHPFrameworkCommon(): " + ex.Message, DebugLog.IndentType.None);
            }
            finally
            {
                if (HPSACommon.IsHPSA9OrHigher &&
                    !string.IsNullOrEmpty(oldCurrentDirectory))
                {
                    // Restore current directory if we changed it
                    Directory.SetCurrentDirectory(oldCurrentDirectory);
                }
            }

            // After an exception retValue is null, so a reference-type T yields null, but a
            // value-type T throws NullReferenceException to the caller.
            return (T)retValue;
        }
    }
}
