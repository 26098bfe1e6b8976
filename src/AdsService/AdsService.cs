/*
 * Collects device attributes from registry keys under the local machine hive and returns them in a
 * dictionary keyed by serial number. GetAttributes first reads the host entry through
 * _GetPrimaryDevice, which reads the Devices key itself. It then reads each subkey of Devices as a
 * separate device through _GetDeviceAttributes. _GetDeviceAttributes picks host-only or
 * device-only fields by comparing its path with the Devices path, and merges warranty dates that
 * _GetWarrantyData reads from a matching key under HPSF\Warranty. Each method catches its own
 * exceptions, logs them only in debug mode and returns what it had built so far, so results can be
 * partial or null.
 */
using IXVEVO.OCF.Common.Factory;
using IXVEVO.OCF.Common.Utils;
using IXVEVO.SupportFramework.Common.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;

namespace IXVEVO.OCF.Common.AdsService
{
    internal class AdsService: IAdsService
    {
        public AdsService()
        {
        }

        /// <summary>
        /// The host is added first, so when its serial clashes with a device subkey the host entry
        /// is the one kept. If the host key cannot be read, the result is an empty dictionary
        /// rather than null.
        /// </summary>
        public Dictionary<string, IDeviceAttributes> GetAttributes()
        {
            Dictionary<string, IDeviceAttributes> ret = null;

            try
            {
                ret = new Dictionary<string, IDeviceAttributes>();

                // Primary device must be loaded
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Load Host PC attributes.", DebugLog.IndentType.None);
                // If the Devices key does not exist, this returns null and the next line throws
                // NullReferenceException. The catch then returns the empty dictionary without
                // reading any device subkeys.
                var primaryDeviceAttributes = _GetPrimaryDevice();
                // Add cannot meet a duplicate here because the dictionary is still empty. A
                // missing SerialNumber value gives the host an empty-string key.
                ret.Add(primaryDeviceAttributes.SerialNumber, primaryDeviceAttributes);

                // Load all other registered devices.
                using (RegistryKey activeSupportDevicesKey = Registry.LocalMachine.OpenSubKey(RegKeyCommonPaths.HKLM_HPActiveSupport_Devices))
                {
                    if (activeSupportDevicesKey != null)
                    {
                        string[] activeSupportDeviceSubKeyNames = activeSupportDevicesKey.GetSubKeyNames();
                        foreach (string subKeyName in activeSupportDeviceSubKeyNames)
                        {
                            var curDeviceFullPathForAttributes = Path.Combine(RegKeyCommonPaths.HKLM_HPActiveSupport_Devices, subKeyName);
                            if (DebugLog.IsDebug)
                                DebugLog.LogDebugMessage("Load device attributes. Serial Number = " + subKeyName, DebugLog.IndentType.None);
                            // If a subkey vanishes or cannot be opened after enumeration, this
                            // returns null and the next line throws. The outer catch then ends the
                            // loop, keeping only the devices read so far.
                            var curDeviceAttributes = _GetDeviceAttributes(curDeviceFullPathForAttributes);
                            // A device's serial is its subkey name, so a clash can only come from
                            // a subkey named like the host's SerialNumber value. The comparison is
                            // case-sensitive, so a name that differs from the host serial only in
                            // letter case is added as a separate entry.
                            if (!ret.ContainsKey(curDeviceAttributes.SerialNumber))
                                ret.Add(curDeviceAttributes.SerialNumber, curDeviceAttributes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in GetAttributes() => " + ex.Message, DebugLog.IndentType.None);
            }

            // This runs after the catch, so partial results are logged too. A field left null by a
            // missing warranty key prints as empty text, because string concatenation treats null
            // as empty.
            if (DebugLog.IsDebug)
            {
                DebugLog.LogDebugMessage("############################# Device Attributes - Start #############################", DebugLog.IndentType.None);
                foreach (var key in ret.Keys)
                {
                    DebugLog.LogDebugMessage("SerialNumber = " + key, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("BOD = " + ret[key].BOD, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("CED = " + ret[key].CED, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("Dynamic = " + ret[key].Dynamic, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("EOSDate = " + ret[key].EOSDate, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("HPSAVersion = " + ret[key].HPSAVersion, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("InkLevels = " + ret[key].InkLevels, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("MASL = " + ret[key].MASL, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("PCount = " + ret[key].PCount, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("PrimaryDevice = " + ret[key].PrimaryDevice, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductAudience = " + ret[key].ProductAudience, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductBigSeriesOid = " + ret[key].ProductBigSeriesOid, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductLineCode = " + ret[key].ProductLineCode, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductLineGroup = " + ret[key].ProductLineGroup, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductNameOid = " + ret[key].ProductNameOid, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductNumber = " + ret[key].ProductNumber, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductSeriesOid = " + ret[key].ProductSeriesOid, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("ProductType = " + ret[key].ProductType, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("SysID = " + ret[key].SysID, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("WED = " + ret[key].WED, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("WinVersion = " + ret[key].WinVersion, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("WSD = " + ret[key].WSD, DebugLog.IndentType.None);
                    DebugLog.LogDebugMessage("-----", DebugLog.IndentType.None);
                }
                DebugLog.LogDebugMessage("############################# Device Attributes - End #############################", DebugLog.IndentType.None);
            }

            return ret;
        }

        /// <summary>
        /// Reads the Devices key itself as the host device, then copies Version and SysID from the
        /// HPActiveSupport key above it and marks the entry as primary. Returns null when the
        /// Devices key cannot be read.
        /// </summary>
        private DeviceAttributes _GetPrimaryDevice()
        {
            DeviceAttributes deviceAttributes = null;
            try
            {
                deviceAttributes = _GetDeviceAttributes(RegKeyCommonPaths.HKLM_HPActiveSupport_Devices);
                using (RegistryKey primaryDeviceKey = Registry.LocalMachine.OpenSubKey(RegKeyCommonPaths.HKLM_HPActiveSupport))
                {
                    // If HPActiveSupport cannot be opened, the host is still returned, but with
                    // empty HPSAVersion and SysID and with PrimaryDevice left at its default
                    // "false".
                    if (primaryDeviceKey != null && deviceAttributes != null)
                    {
                        deviceAttributes.HPSAVersion = primaryDeviceKey.GetValue("Version", string.Empty).ToString();
                        // bool.ToString() yields "True"; lowercasing gives "true", which matches
                        // the spelling of the "false" default in DeviceAttributes.
                        deviceAttributes.PrimaryDevice = true.ToString().ToLower();
                        deviceAttributes.SysID = primaryDeviceKey.GetValue("SysID", string.Empty).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in _GetPrimaryDevice() => " + ex.Message, DebugLog.IndentType.None);
            }
            return deviceAttributes;
        }

        /// <summary>
        /// Returns null when deviceKey is missing or opening it throws. If an exception comes after
        /// construction, the partly filled object is returned. Missing value names read as empty
        /// strings through the GetValue default.
        /// </summary>
        private DeviceAttributes _GetDeviceAttributes(string deviceKey)
        {
            DeviceAttributes deviceAttributes = null;
            try
            {
                using (RegistryKey deviceFullKey = Registry.LocalMachine.OpenSubKey(deviceKey))
                {
                    if (deviceFullKey != null)
                    {
                        // The EOSDate property is read from the value named EOSDate2.
                        deviceAttributes = new DeviceAttributes
                        {
                            Dynamic = deviceFullKey.GetValue("Dynamic", string.Empty).ToString(),
                            EOSDate = deviceFullKey.GetValue("EOSDate2", string.Empty).ToString(),
                            ProductAudience = deviceFullKey.GetValue("ProductAudience", string.Empty).ToString(),
                            ProductBigSeriesOid = deviceFullKey.GetValue("ProductBigSeriesOid", string.Empty).ToString(),
                            ProductLineCode = deviceFullKey.GetValue("ProductLineCode", string.Empty).ToString(),
                            ProductLineGroup = deviceFullKey.GetValue("ProductLineGroup", string.Empty).ToString(),
                            ProductNameOid = deviceFullKey.GetValue("ProductNameOid", string.Empty).ToString(),
                            ProductNumber = deviceFullKey.GetValue("ProductNumber", string.Empty).ToString(),
                            ProductSeriesOid = deviceFullKey.GetValue("ProductSeriesOid", string.Empty).ToString(),
                            ProductType = deviceFullKey.GetValue("ProductType", string.Empty).ToString(),
                        };

                        string deviceWarrantyKey = string.Empty;
                        // Host detection is an exact, case-sensitive comparison with the Devices
                        // path, so only the path passed by _GetPrimaryDevice takes this branch;
                        // subkey paths carry an extra segment.
                        if (deviceKey == RegKeyCommonPaths.HKLM_HPActiveSupport_Devices)
                        {
                            deviceAttributes.WinVersion = deviceFullKey.GetValue("Windows", string.Empty).ToString();
                            deviceAttributes.SerialNumber = deviceFullKey.GetValue("SerialNumber", string.Empty).ToString();
                            // The host reads its serial from a value and uses the root Warranty
                            // key, which _GetWarrantyData treats as the only key holding
                            // Born_On_Date.
                            deviceWarrantyKey = RegKeyCommonPaths.HKLM_HPActiveSupport_HPSF_Warranty;
                        }
                        else
                        {
                            deviceAttributes.MASL = deviceFullKey.GetValue("MASL", string.Empty).ToString();
                            deviceAttributes.InkLevels = _GetInkLevels(deviceFullKey);
                            deviceAttributes.PCount = deviceFullKey.GetValue("PCount", string.Empty).ToString();
                            string deviceKeyName = deviceFullKey.Name;
                            // RegistryKey.Name is the full path including the hive name, so the
                            // text after the last backslash is the subkey name. For example,
                            // HKEY_LOCAL_MACHINE\...\Devices\ABC123 gives ABC123, which becomes
                            // both the serial number and the Warranty subkey name.
                            deviceKeyName = deviceKeyName.Substring(deviceKeyName.LastIndexOf('\\') + 1);
                            deviceAttributes.SerialNumber = deviceKeyName;
                            deviceWarrantyKey = Path.Combine(RegKeyCommonPaths.HKLM_HPActiveSupport_HPSF_Warranty, deviceKeyName);
                        }

                        if (!string.IsNullOrEmpty(deviceWarrantyKey))
                        {
                            // When the warranty key is missing, _GetWarrantyData returns null and
                            // the null-conditional reads set all four dates to null, replacing
                            // their empty-string defaults.
                            var deviceWarranty = _GetWarrantyData(deviceWarrantyKey);
                            deviceAttributes.BOD = deviceWarranty?.BOD;
                            deviceAttributes.CED = deviceWarranty?.CED;
                            deviceAttributes.WED = deviceWarranty?.WED;
                            deviceAttributes.WSD = deviceWarranty?.WSD;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in _GetDeviceAttributes() => " + ex.Message, DebugLog.IndentType.None);
            }

            return deviceAttributes;
        }

        /// <summary>
        /// Takes values whose names contain ink_, toner_ or inkcartridge_ in any letter case and
        /// whose data has a colon. Each adds s[i]=SUFFIX,second,first, where SUFFIX is the
        /// uppercased name after the first underscore, and the entries are joined with &amp;.
        /// Example: Ink_Black = "4:5" and Toner_Cyan = "6 : 7" give
        /// s[0]=BLACK,5,4&amp;s[1]=CYAN,7,6. Returns an empty string when nothing matches.
        /// </summary>
        private string _GetInkLevels(RegistryKey activeSupportDeviceKey)
        {
            string ret = string.Empty;
            try
            {
                if (activeSupportDeviceKey != null)
                {
                    string[] activeSupportDeviceValueNames = activeSupportDeviceKey.GetValueNames();
                    int inkLevelsCount = 0;
                    string inkLevels = string.Empty;
                    // Entries follow the order GetValueNames returns, and the index counts only
                    // accepted values, so it runs 0, 1, 2 without gaps.
                    foreach (var valueName in activeSupportDeviceValueNames)
                    {
                        // This is a substring test, so the pattern can appear anywhere in the
                        // name, not only at its start.
                        if (valueName.ToLower().Contains("ink_") ||
                            valueName.ToLower().Contains("toner_") ||
                            valueName.ToLower().Contains("inkcartridge_"))
                        {
                            var valueData = activeSupportDeviceKey.GetValue(valueName, string.Empty).ToString();
                            if (valueData.Contains(":"))
                            {
                                // Only the first two colon parts are used; data "1:2:3" gives 2,1
                                // and the 3 is dropped.
                                inkLevels += "s[" + inkLevelsCount.ToString() + "]=" +
                                    valueName.Substring(valueName.IndexOf('_') + 1).ToUpper() + "," +
                                    valueData.Split(new char[] { ':' })[1] + "," +
                                    valueData.Split(new char[] { ':' })[0] + "&";
                                inkLevelsCount++;
                            }
                        }
                    }
                    // The Substring drops the trailing & after the last entry, and the Replace
                    // removes every space, including any inside a suffix.
                    if (!string.IsNullOrEmpty(inkLevels))
                        ret = inkLevels.Substring(0, inkLevels.Length - 1).Replace(" ", "");
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in _GetInkLevels() => " + ex.Message, DebugLog.IndentType.None);
            }
            return ret;
        }

        /// <summary>
        /// Returns null when the key is missing or opening it throws. BOD is read from Born_On_Date
        /// only for the exact root Warranty path used by the host, so device entries keep an empty
        /// BOD.
        /// </summary>
        private DeviceWarrantyData _GetWarrantyData(string deviceWarrantyKey)
        {
            DeviceWarrantyData deviceWarrantyData = null;
            try
            {
                using (RegistryKey deviceWarrantyFullKey = Registry.LocalMachine.OpenSubKey(deviceWarrantyKey))
                {
                    if (deviceWarrantyFullKey != null)
                    {
                        deviceWarrantyData = new DeviceWarrantyData()
                        {
                            CED = deviceWarrantyFullKey.GetValue("CED", string.Empty).ToString(),
                            WED = deviceWarrantyFullKey.GetValue("WED", string.Empty).ToString(),
                            WSD = deviceWarrantyFullKey.GetValue("WSD", string.Empty).ToString(),
                        };
                        if (deviceWarrantyKey == RegKeyCommonPaths.HKLM_HPActiveSupport_HPSF_Warranty)
                            deviceWarrantyData.BOD = deviceWarrantyFullKey.GetValue("Born_On_Date", string.Empty).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                if (DebugLog.IsDebug)
                    DebugLog.LogDebugMessage("Exception in _GetWarrantyData() => " + ex.Message, DebugLog.IndentType.None);
            }
            return deviceWarrantyData;
        }
    }
}
