/*
 * Collects licenses from a fixed in-memory set and from *.lic files in a licenses directory, then
 * decides whether the instance is licensed. IsLicensed rereads the directory on every call and
 * looks for an active license whose fingerprint check passes. The directory is the first non-blank
 * configured entry, mapped from the content root when it starts with ~ or /; otherwise it defaults
 * to ~/umbraco/Licenses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Konstrukt.Extensions;
using OD.Licensing;
using Umbraco.Cms.Core.Hosting;
using Umbraco.Cms.Core.IO;
using Umbraco.Extensions;

namespace Konstrukt.Licensing
{
    public sealed class LicensingService
    {
        private IEnumerable<ILicensingFingerprinter> _fingerprinters;
        private IEnumerable<ILicense> _systemLicenses;
        private IEnumerable<string> _licenseDirectories;

        private IHostingEnvironment _hostingEnv;

        internal LicensingService(IEnumerable<ILicensingFingerprinter> fingerprinters, IEnumerable<ILicense> systemLicenses, 
            IEnumerable<string> licenseDirectories, IHostingEnvironment hostingEnv)
        {
            _fingerprinters = fingerprinters;
            _systemLicenses = systemLicenses;
            _licenseDirectories = licenseDirectories;
            _hostingEnv = hostingEnv;
        }

        /// <summary>
        /// Built-in licenses come first, then file licenses, and the files are read again on each
        /// call.
        /// </summary>
        public IReadOnlyCollection<ILicense> GetLicenses()
        {
            var licenses = new List<ILicense>();
            licenses.AddRange(_systemLicenses);
            licenses.AddRange(GetLicensesFromFileSystem());

            return new System.Collections.ObjectModel.ReadOnlyCollection<ILicense>(licenses);
        }

        public string LicensesDirectory
        {
            get
            {
                foreach (var ld in _licenseDirectories)
                {
                    if (!ld.IsNullOrWhiteSpace())
                    {
                        // Paths starting with ~ or / are mapped from the content root, so
                        // "/licenses" resolves under the app rather than at the filesystem root.
                        // Any other value is used as an absolute or working-directory path.
                        return ld.StartsWith("~") || ld.StartsWith("/")
                            ? _hostingEnv.MapPathContentRoot(ld)
                            : ld;
                    }
                }

                return _hostingEnv.MapPathContentRoot("~/umbraco/Licenses");
            }
        }

        private IEnumerable<ILicense> GetLicensesFromFileSystem()
        {
            var licenses = new List<ILicense>();
            // LicensesDirectory is recomputed on each access, so the blank check and the
            // DirectoryInfo both walk the configured entries.
            if (!string.IsNullOrWhiteSpace(LicensesDirectory))
            {
                var licDir = new DirectoryInfo(LicensesDirectory);
                if (licDir.Exists)
                {
                    // Only .lic files at the top level of the directory are read; subfolders are
                    // ignored.
                    foreach (var file in licDir.GetFiles("*.lic", SearchOption.TopDirectoryOnly))
                    {
                        using (FileStream stream = file.OpenRead())
                        {
                            // A file that fails to load or throws during checks is skipped, so one
                            // bad file does not stop the others from being read.
                            try
                            {
                                var od = License.Load(stream);

                                // Only Standard-type licenses for the Konstrukt product are kept;
                                // other valid license files load but are ignored.
                                if (od.IsLicenseForProduct("Konstrukt") && od.Type == OD.Licensing.LicenseType.Standard)
                                {
                                        licenses.Add(new OdStandardLicense(od, file.Name));
                                }
                            }
                            catch (Exception)
                            {
                                // Not a licence or licence is corrupt, allow it to continue
                                continue;
                            }
                        }
                    }
                }
            }
            return licenses;
        }

        public bool IsLicensed()
        {
            var licenses = GetLicenses();

            // One active license that passes the fingerprint check is enough; an empty list gives
            // false.
            return licenses.Count > 0 && licenses.Any(x => x.IsActive && IsLicensedByFingerprint(x));
        }

        private bool IsLicensedByFingerprint(ILicense license)
        {
            var fingerprinter = _fingerprinters.FingerPrinterFor(license);
            // The check passes when FingerPrinterFor returns no fingerprinter, when that
            // fingerprinter produces no fingerprint, or when the license lists the fingerprint.
            // Only a fingerprint that is produced but not matched fails.
            return fingerprinter == null || !fingerprinter.TryGetFingerprint(out var fingerprint) || license.IsLicensedFor(fingerprint);
        }
    }
}
