/*
 * Holds four warranty date strings, empty by default, read by AdsService from a Warranty registry
 * key.
 */
namespace IXVEVO.OCF.Common.AdsService
{
    internal class DeviceWarrantyData
    {
        public string BOD { get; set; } = string.Empty;
        public string CED { get; set; } = string.Empty;
        public string WED { get; set; } = string.Empty;
        public string WSD { get; set; } = string.Empty;
    }
}
