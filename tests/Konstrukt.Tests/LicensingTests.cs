/*
 * Checks that the licensing service lists only licences for its own product and treats a licence
 * signed with a foreign key as inactive. WriteLicence builds a licence XML element, signs its
 * unformatted text with the given ECDSA key, and appends the signature. The test starts a site
 * whose licence directory lies under its content root. It then drops two signed licences and one
 * unreadable file there and checks what the service reports.
 */
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Konstrukt.Licensing;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Konstrukt.Tests;

public class LicensingTests
{
    private static void WriteLicence(string path, string product, ECDsa key)
    {
        var licence = new XElement("License",
            new XElement("Id", Guid.NewGuid()),
            new XElement("Type", "Standard"),
            new XElement("Product", product),
            new XElement("Expiration", "2100-01-01T00:00:00Z"),
            new XElement("Attributes", new XElement("Attribute", new XAttribute("name", "Domains"), "*")));
        // The signature covers the compact XML text before the Signature element exists, while the
        // file gets the indented form with the signature added, so a verifier must rebuild that
        // compact text without the Signature element.
        var signature = key.SignData(Encoding.UTF8.GetBytes(licence.ToString(SaveOptions.DisableFormatting)), HashAlgorithmName.SHA256);
        licence.Add(new XElement("Signature", Convert.ToBase64String(signature)));
        File.WriteAllText(path, licence.ToString());
    }

    [Fact]
    public void Only_a_licence_signed_with_the_products_key_licenses_the_site()
    {
        var contentRoot = Directory.CreateTempSubdirectory("konstrukt-tests").FullName;
        var licenses = Directory.CreateDirectory(Path.Combine(contentRoot, "licenses")).FullName;
        // The test relies on "~/licenses" resolving to the licenses folder it just made under this
        // site's content root.
        var licensing = TestSite.Start("crm", contentRoot, new Dictionary<string, string?> { ["Konstrukt:Licensing:Directory"] = "~/licenses" })
            .GetRequiredService<LicensingService>();

        // With an empty directory the site starts unlicensed.
        Assert.False(licensing.IsLicensed());

        // A freshly generated P-256 key, so no licence written with it can carry the product's own
        // signature.
        using var otherKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        WriteLicence(Path.Combine(licenses, "konstrukt.lic"), "Konstrukt", otherKey);
        WriteLicence(Path.Combine(licenses, "other.lic"), "Other", otherKey);
        File.WriteAllText(Path.Combine(licenses, "broken.lic"), "not a licence");

        // Of the three files, the test expects only the one whose product is "Konstrukt" to be
        // listed; the "Other" product and the unparsable file are dropped rather than failing the
        // call.
        var licence = Assert.Single(licensing.GetLicenses());
        // A "Standard" type with a "Domains" attribute is expected to map to a domain fingerprint.
        Assert.Equal((LicenseType.Standard, LicenseFingerprintType.Domain), (licence.Type, licence.FingerprintType));
        // The licence parses but is not active because its signature came from the wrong key, so
        // the site stays unlicensed.
        Assert.False(licence.IsActive);
        Assert.False(licensing.IsLicensed());
    }
}
