/*
 * Derives an instance fingerprint from the Umbraco global settings Id, reading the current options
 * value on each call. The Id plus a fixed suffix is hashed with SHA-256 and formatted as lowercase
 * hex. CanFingerprint and TryGetFingerprint let callers skip an instance with no Id instead of
 * catching the exception.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Options;
using Umbraco.Cms.Core.Configuration.Models;
using Umbraco.Cms.Core.Hosting;

namespace Konstrukt.Licensing
{
    public sealed class InstanceIdLicensingFingerprinter : ILicensingFingerprinter
    {
        private readonly IOptionsMonitor<GlobalSettings> _umbracoSettings;

        public InstanceIdLicensingFingerprinter(
            IOptionsMonitor<GlobalSettings> umbracoSettings)
        {
            _umbracoSettings = umbracoSettings;
        }

        public bool CanFingerprint()
        {
            return !string.IsNullOrWhiteSpace(_umbracoSettings.CurrentValue.Id);
        }

        public string GetFingerprint()
        {
            var umbracoSettings = _umbracoSettings.CurrentValue;
            // Checked again here because GetFingerprint can be called without CanFingerprint, and
            // the monitored settings can change between the two calls.
            if (string.IsNullOrWhiteSpace(umbracoSettings.Id))
            {
                throw new ApplicationException("Unable to fingerprint this instance");
            }

            using (var sha = new SHA256Managed())
            {
                // BitConverter gives pairs such as "AB-CD-…". Removing the dashes leaves 64 hex
                // characters, which then pass through Hyphenate(8) and are lowercased.
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(umbracoSettings.Id + "konstrukt")))
                    .Replace("-", "")
                    .Hyphenate(8)
                    .ToLower();
            }
        }

        /// <summary>
        /// Gives no fingerprint, rather than throwing, when no Id is configured.
        /// </summary>
        public bool TryGetFingerprint(out string fingerprint)
        {
            if (CanFingerprint())
            {
                fingerprint = GetFingerprint();
                return true;
            }

            fingerprint = null;
            return false;
        }
    }
}
