using System.Collections.Generic;
using System.Linq;
using Konstrukt.Licensing;

namespace Konstrukt.Extensions
{
    internal static class LicensingFingerprinterExtensions
    {
        /// <summary>
        /// Get the fingerprinter required to validate a license
        /// </summary>
        /// <returns>An <see cref="ILicensingFingerprinter"/> or <see langword="null"/> if the required fingerprinter could not be found</returns>
        public static ILicensingFingerprinter FingerPrinterFor(this IEnumerable<ILicensingFingerprinter> fingerprinters, ILicense license)
            => fingerprinters.FirstOrDefault(x => x.GetType().Name == $"{license.FingerprintType}LicensingFingerprinter");
    }
}
