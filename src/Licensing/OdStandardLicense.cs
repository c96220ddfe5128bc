/*
 * Standard license type whose IsActive is recomputed by full validation on each read rather than
 * set at load time.
 */
using OD.Licensing.Validation;
using System.Linq;

namespace Konstrukt.Licensing
{
    internal class OdStandardLicense : OdLicenseBase
    {
        internal OdStandardLicense(OD.Licensing.License license, string filename) : base(license, filename)
        {

        }

        public override bool IsActive
        {
            get
            {
                // Checks the product build date against the Konstrukt assembly, looked up by the
                // Konstrukt.BuildTimestamp name, and verifies the signature with the embedded key
                // string. Any failure message makes the license inactive.
                var invalidMessages = _license.Validate()
                    .ProductBuildDate(new[] { typeof(KonstruktConstants).Assembly }, "Konstrukt.BuildTimestamp")
                    .And()
                    .Signature("MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEZJjk6Na1PARehOeR7kTwg7IoTQEF54lq8APuiKfZx4L6bz4Bq9znGpa8bvziuK94FNvmUKiMkfpygTsdqbzq/w==")
                    .AssertValidLicense();

                return !invalidMessages.Any();
            }
        }
    }
}
