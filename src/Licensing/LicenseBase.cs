/*
 * Common base for licenses: it holds key, type, plan, fingerprints and activity, which only
 * subclasses can set, and it leaves fingerprint matching to each subclass. The members are virtual
 * so a subclass can compute a value on read.
 */
using System;
using System.Collections.Generic;

namespace Konstrukt.Licensing
{
    internal abstract class LicenseBase : ILicense
    {
        public virtual string Key { get; protected set; }
        public virtual LicenseType Type { get; protected set; }
        public virtual string Plan { get; protected set; }
        public virtual IEnumerable<string> Fingerprints { get; protected set; }
        public virtual LicenseFingerprintType FingerprintType { get; protected set; }
        public virtual bool IsActive { get; protected set; }
        public abstract bool IsLicensedFor(string fingerprint);

    }
}
