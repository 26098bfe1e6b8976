/*
 * Holds one device's attributes as strings, filled by AdsService from registry values. Each
 * property starts as an empty string except PrimaryDevice, so an attribute whose value is missing
 * reads as empty.
 */
namespace IXVEVO.OCF.Common.AdsService
{
    internal class DeviceAttributes : IDeviceAttributes
    {
        /// <summary>
        /// BOD, CED, WED and WSD become null when AdsService finds no warranty key for the device.
        /// </summary>
        public string BOD { get; set; } = string.Empty;
        public string CED { get; set; } = string.Empty;
        public string Dynamic { get; set; } = string.Empty;
        public string EOSDate { get; set; } = string.Empty;
        public string HPSAVersion { get; set; } = string.Empty;
        public string InkLevels { get; set; } = string.Empty;
        public string MASL { get; set; } = string.Empty;
        public string PCount { get; set; } = string.Empty;
        /// <summary>
        /// Lowercase "false" by default; AdsService sets "true" only on the host entry.
        /// </summary>
        public string PrimaryDevice { get; set; } = "false";
        public string ProductAudience { get; set; } = string.Empty;
        public string ProductBigSeriesOid { get; set; } = string.Empty;
        public string ProductLineCode { get; set; } = string.Empty;
        public string ProductLineGroup { get; set; } = string.Empty;
        public string ProductNameOid { get; set; } = string.Empty;
        public string ProductNumber { get; set; } = string.Empty;
        public string ProductSeriesOid { get; set; } = string.Empty;
        public string ProductType { get; set; } = string.Empty;
        public string SysID { get; set; } = string.Empty;
        public string WED { get; set; } = string.Empty;
        public string WinVersion { get; set; } = string.Empty;
        public string WSD { get; set; } = string.Empty;
        public string SerialNumber { get; set; } = string.Empty;
    }
}
