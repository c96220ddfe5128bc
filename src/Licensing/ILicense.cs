/*
 * A license as read from JSON: key, type, plan, fingerprints and what they are based on, an active
 * flag, and a check of whether a given fingerprint is covered.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Konstrukt.Licensing
{
    public interface ILicense
    {
        [JsonProperty("key")]
        string Key { get; }
        [JsonProperty("type")]
        LicenseType Type { get; }
        [JsonProperty("plan")]
        string Plan { get; }
        [JsonProperty("fingerprints")]
        IEnumerable<string> Fingerprints { get; }
        [JsonProperty("fingerprintType")]
        LicenseFingerprintType FingerprintType { get; }
        [JsonProperty("isActive")]
        bool IsActive { get; }

        bool IsLicensedFor(string fingerprint);
    }
}
