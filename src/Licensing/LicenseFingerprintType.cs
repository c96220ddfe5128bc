/*
 * What a license fingerprint is based on; Unknown is 0 and the default.
 */
namespace Konstrukt.Licensing
{
    public enum LicenseFingerprintType
    {
        Unknown,
        Domain,
        InstanceId
    }
}
