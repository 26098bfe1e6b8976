/*
 * Contract for reading device attributes, returned keyed by each device's serial number.
 */
using System.Collections.Generic;

namespace IXVEVO.OCF.Common.AdsService
{
    public interface IAdsService
    {
        Dictionary<string, IDeviceAttributes> GetAttributes();
    }
}
