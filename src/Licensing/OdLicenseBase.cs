/*
 * Adapts a loaded license file to the common license shape. It copies the id and type, reads the
 * Plan attribute with "Complete" as the fallback, and takes fingerprints from a Domains or
 * InstanceIds attribute, which also fixes how IsLicensedFor matches.
 */
using OD.Licensing;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Konstrukt.Licensing
{
    internal abstract class OdLicenseBase : LicenseBase
    {
        protected License _license;
        protected string _filename;
        public string Filename => _filename;
        internal OdLicenseBase(License license, string filename)
        {
            _license = license;
            _filename = filename;

            Key = _license.Id.ToString();
            // The type is mapped by name, so every type name in the loaded license must also exist
            // in the local LicenseType enum, or Enum.Parse throws.
            Type = (LicenseType)Enum.Parse(typeof(LicenseType), _license.Type.ToString());

            Plan = _license.AdditionalAttributes.Contains("Plan") ? _license.AdditionalAttributes.Get("Plan") : "Complete";

            // Domains wins when both attributes exist. With neither, FingerprintType and
            // Fingerprints are left unset.
            if (_license.AdditionalAttributes.Contains("Domains"))
            {
                FingerprintType = LicenseFingerprintType.Domain;

                // "a.com,,b.com" splits into ["a.com", "b.com"] because empty entries are dropped;
                // a null attribute value gives an empty array.
                Fingerprints = _license.AdditionalAttributes.Get("Domains")?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray() ?? new string[] { };
            }
            else if (_license.AdditionalAttributes.Contains("InstanceIds"))
            {
                FingerprintType = LicenseFingerprintType.InstanceId;

                Fingerprints = _license.AdditionalAttributes.Get("InstanceIds")?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToArray() ?? new string[] { };
            }
        }

        public override bool IsLicensedFor(string fingerprint)
        {
            switch (FingerprintType)
            {
                case LicenseFingerprintType.Domain:
                    // A "*" entry matches any host. Otherwise leading '*' and '.' characters are
                    // stripped and four patterns are tried case-insensitively. For example.com:
                    // any host ending in example.com, any subdomain of it, hosts starting
                    // example.com followed by two more labels such as example.com.test.local, and
                    // the same with the dots removed, such as examplecom.test.local.
                    return Fingerprints.Any(d => d.Trim() == "*") ||
                           Fingerprints.Select(d => d.TrimStart(new char[] { '*', '.' }))
                               .SelectMany(d => new[]
                               {
                                   d.Replace(".", @"\.") + "$",
                                   "(.+)\\." + d.Replace(".", @"\.") + "$",
                                   "^" + d.Replace(".", @"\.") + @"\.(.+)\.(.+)",
                                   "^" + d.Replace(".", @"") + @"\.(.+)\.(.+)"
                               })
                               .Any(d => Regex.IsMatch(fingerprint, d, RegexOptions.IgnoreCase));
                case LicenseFingerprintType.InstanceId:
                    // Instance ids must match in full, ignoring case, and no wildcards are
                    // allowed.
                    return Fingerprints.Any(d => d.Equals(fingerprint, StringComparison.InvariantCultureIgnoreCase));
                default:
                    return false;
            }
        }
    }
}
