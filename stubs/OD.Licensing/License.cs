// Stand-in for OD.Licensing.License, the licence file of the maker's licensing library, written from
// its callers in src/Licensing. A licence is a plain XML file:
//   <License><Id/><Type/><Product/><Expiration/><Attributes><Attribute name=""/></Attributes><Signature/></License>
// Signature is the base64 ECDSA (P-256, SHA-256, IEEE P1363) signature of the UTF-8 text of the
// document without its Signature element, saved without formatting.
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using OD.Licensing.Validation;

namespace OD.Licensing;

public enum LicenseType
{
    Unknown = -100,
    System = -1,
    Trial = 1,
    Standard = 2,
    Subscription = 3
}

public class LicenseAttributes
{
    private readonly IReadOnlyDictionary<string, string> _attributes;

    internal LicenseAttributes(IReadOnlyDictionary<string, string> attributes) => _attributes = attributes;

    public bool Contains(string name) => _attributes.ContainsKey(name);

    public string Get(string name) => _attributes[name];
}

public class License
{
    private License(XDocument document)
    {
        var root = document.Root!;
        Id = Guid.Parse(Element(root, "Id"));
        Type = Enum.Parse<LicenseType>(Element(root, "Type"));
        Product = Element(root, "Product");
        Expiration = DateTime.Parse(Element(root, "Expiration"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        AdditionalAttributes = new LicenseAttributes((root.Element("Attributes")?.Elements("Attribute") ?? Enumerable.Empty<XElement>())
            .ToDictionary(x => (string)x.Attribute("name")!, x => x.Value));
        Signature = root.Element("Signature")?.Value;

        var unsigned = new XDocument(document);
        unsigned.Root!.Element("Signature")?.Remove();
        SignedContent = Encoding.UTF8.GetBytes(unsigned.Root.ToString(SaveOptions.DisableFormatting));
    }

    public Guid Id { get; }

    public LicenseType Type { get; }

    public string Product { get; }

    public DateTime Expiration { get; }

    public LicenseAttributes AdditionalAttributes { get; }

    internal string? Signature { get; }

    internal byte[] SignedContent { get; }

    /// <summary>
    /// Reads a licence file; a file that is not a licence throws.
    /// </summary>
    public static License Load(Stream stream) => new(XDocument.Load(stream));

    /// <summary>
    /// Starts a chain of checks, run by <see cref="ValidationChain.AssertValidLicense"/>.
    /// </summary>
    public ValidationChain Validate() => new(this);

    private static string Element(XElement root, string name) =>
        root.Element(name)?.Value ?? throw new FormatException($"The licence has no {name}");
}
