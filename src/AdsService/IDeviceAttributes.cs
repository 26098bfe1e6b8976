/*
 * Read-only view of one device's attributes, every one of them text, even counts and dates; the
 * tests show a property can be empty or null when the registry holds nothing for it.
 */
namespace IXVEVO.OCF.Common.AdsService
{
    public interface IDeviceAttributes
    {
        string BOD { get; }
        string CED { get; }
        string Dynamic { get; }
        string EOSDate { get; }
        string HPSAVersion { get; }
        /// <summary>
        /// In the tests this reads like s[0]=CYAN,60,CN046A&amp;s[1]=..., and it is empty when the
        /// device has no levels.
        /// </summary>
        string InkLevels { get; }
        string MASL { get; }
        string PCount { get; }
        /// <summary>
        /// The text "true" for the host PC and "false" for other devices.
        /// </summary>
        string PrimaryDevice { get; }
        string ProductAudience { get; }
        string ProductBigSeriesOid { get; }
        string ProductLineCode { get; }
        string ProductLineGroup { get; }
        string ProductNameOid { get; }
        string ProductNumber { get; }
        string ProductSeriesOid { get; }
        string ProductType { get; }
        string SysID { get; }
        string WED { get; }
        string WinVersion { get; }
        string WSD { get; }
        string SerialNumber { get; }
    }
}
