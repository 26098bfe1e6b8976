/*
 * At construction, gets a framework directory through Helper's dynamic call, builds the path of a
 * module DLL beneath it and loads that assembly to read its version. IsInstalled checks on every
 * call that the file exists. IsCompatibleVersion also requires the version read at construction to
 * equal the dependency version. SetPSDRPresentKey and RemovePSDRPresentKey write or delete a
 * string value named PSDRPresent in the entry assembly's Resources key, logging any failure only
 * in debug mode.
 */
using IXVEVO.OCF.Common.Factory;
using IXVEVO.OCF.Common.Utils;
using IXVEVO.SupportFramework.Common.Utilities;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace IXVEVO.OCF.Common.PsdrCheck
{
    internal class PsdrCheck : IPsdrCheck 
    {
        #region "Members"

        /// <summary>
        /// Stays null if loading failed before the path was built; File.Exists(null) then returns
        /// false.
        /// </summary>
        private string _psdrInstalledDLLPath;

        /// <summary>
        /// Null when the assembly could not be loaded, which makes IsCompatibleVersion false.
        /// </summary>
        private Version _psdrInstalledVersion;

        private Version _psdrVersionDependency;

        #endregion

        #region "Constructor"

        /// <summary>
        /// Attributes are loaded once here, so the version is not read again after the file
        /// changes.
        /// </summary>
        public PsdrCheck(Version psdrVersionDependency)
        {
            _psdrVersionDependency = psdrVersionDependency;

            LoadPsdrAttributes();
        }

        #endregion

        #region "Public members"

        public bool IsInstalled
        {
            get
            {
                // Prevent error sharing. 
                // Dll could be installed.
                return _IsInstalled();
            }
        }

        public bool IsCompatibleVersion
        {
            get
            {
                // Prevent invalid return after no match, but no error.
                // Dll could be installed and compatible.
                return _IsInstalled() && _IsCompatibleVersion();
            }
        }

        public void SetPSDRPresentKey(bool? psdrExist)
        {
            try
            {
                using (RegistryKey resourceKey = Registry.LocalMachine.OpenSubKey(RegKeyCommonPaths.HKLM_HPActiveSupport_Resources_Assembly, true))
                {
                    if (resourceKey != null)
                    {
                        // A null argument means "work it out": the value then comes from
                        // IsCompatibleVersion.
                        if (!psdrExist.HasValue)
                            psdrExist = IsCompatibleVersion;

                        // bool.ToString() stores "True" or "False".
                        resourceKey.SetValue("PSDRPresent", psdrExist.Value.ToString(), RegistryValueKind.String);
                    }
                    else
                    {
                        // Thrown only to reach the catch below, so a missing key ends as a debug
                        // log entry.
                        throw new Exception("Error trying to set PSDRPresent key into " + RegKeyCommonPaths.HKLM_HPActiveSupport_Resources_Assembly + " path.");                        
                    }
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in SetPSDRPresentKey() => " + ex.Message, DebugLog.IndentType.None);
            }
        }

        public void RemovePSDRPresentKey()
        {
            try
            {
                using (RegistryKey resourceKey = Registry.LocalMachine.OpenSubKey(RegKeyCommonPaths.HKLM_HPActiveSupport_Resources_Assembly, true))
                {
                    if (resourceKey != null)
                    {
                        // false makes DeleteValue do nothing, rather than throw, when the value is
                        // absent.
                        resourceKey.DeleteValue("PSDRPresent", false);
                    }
                    else
                    {
                        throw new Exception("Error trying to remove PSDRPresent key from " + RegKeyCommonPaths.HKLM_HPActiveSupport_Resources_Assembly + " path.");
                    }
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in RemovePSDRPresentKey() => " + ex.Message, DebugLog.IndentType.None);
            }
        }


        #endregion

        #region "Private members"

        private bool _IsInstalled()
        {
            return File.Exists(_psdrInstalledDLLPath);
        }

        private bool _IsCompatibleVersion()
        {
            // We now are creating a version dependency with the OCF.Umbrella.Client version,
            // so a check for that specific version match is easier and faster with this code.
            return
                _psdrInstalledVersion != null &&
                _psdrVersionDependency != null &&
                _psdrInstalledVersion.Equals(_psdrVersionDependency);
        }

        private void LoadPsdrAttributes()
        {
            try
            {
                // If HelperFactory returns null, or the path comes back null, an exception is
                // thrown and caught below, leaving both the path and the version null.
                string psdrFrameworkPath = HelperFactory.GetInstance().InvokeHPFrameworkCommon<string>("AppProperties.SupportAssistantCommon", "FrameworkPath");
                _psdrInstalledDLLPath = Path.Combine(psdrFrameworkPath, @"Modules\PSDR\PrintScanDoctor.dll");

                // The path is already set when this runs, so if the file is missing LoadFrom
                // throws and only the version stays null; IsInstalled still reports false
                // correctly.
                var psdrAssemblyAttributes = Assembly.LoadFrom(_psdrInstalledDLLPath);
                _psdrInstalledVersion = psdrAssemblyAttributes?.GetName()?.Version;
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception loading PSDR library attributes => " + ex.Message, DebugLog.IndentType.None);
            }
        }
        #endregion

    }
}
