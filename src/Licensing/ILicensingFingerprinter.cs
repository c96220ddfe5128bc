/*
 * Produces a fingerprint for license checks, with a capability check and a Try form.
 */
using Umbraco.Cms.Core.Services;

namespace Konstrukt.Licensing
{
    public interface ILicensingFingerprinter
    {
        bool CanFingerprint();
        string GetFingerprint();
        bool TryGetFingerprint(out string fingerprint);
    }
}
