// Stand-in for the maker's framework library IXVEVO.SupportFramework.Common (not served by any registry):
// the maker's signature check. True only for a file signed (Authenticode) by IXVEVO with a certificate that verifies.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace IXVEVO.SupportFramework.Common.Security
{
    public static class WinTrust
    {
        public static bool VerifyHPSignature(string path)
        {
            try
            {
                var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
                bool signedByMaker = certificate.SubjectName.Name.Split(',').Any(part => part.Trim() == "O=IXVEVO");
                return signedByMaker && certificate.Verify();
            }
            catch (Exception)
            {
                // Unsigned, unreadable or no file at all.
                return false;
            }
        }
    }
}
