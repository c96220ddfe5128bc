/*
 * License built from values given in code, always using domain fingerprints, with its activity
 * fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Konstrukt.Licensing
{
    internal class StaticDomainLicense : LicenseBase
    {
        internal StaticDomainLicense(string key, LicenseType type, IEnumerable<string> fingerprints, bool isActive)
        {
            Key = key;
            Type = type;
            Fingerprints = fingerprints;
            FingerprintType = LicenseFingerprintType.Domain;
            IsActive = isActive;
        }

        public override bool IsLicensedFor(string fingerprint)
        {
            // "*.example.com" becomes "\.example\.com$", which matches only subdomains;
            // "example.com" becomes "example\.com$", which matches any host ending in example.com.
            // The last Replace undoes the double escape created by the first two.
            return Fingerprints.Select(x => x.Replace("*.", @"\.").Replace(".", @"\.").Replace(@"\\.", @"\.") + "$").Any(d => Regex.IsMatch(fingerprint, d, RegexOptions.IgnoreCase));
        }
    }
}
