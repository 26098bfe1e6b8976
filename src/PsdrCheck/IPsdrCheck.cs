/*
 * Reports whether PrintScanDoctor is present and at a fitting version, and writes or removes its
 * registry flag.
 */
namespace IXVEVO.OCF.Common.PsdrCheck
{
    public interface IPsdrCheck
    {
        bool IsInstalled { get; }

        bool IsCompatibleVersion { get; }

        void SetPSDRPresentKey(bool? psdrExist);

        void RemovePSDRPresentKey();
    }
}
