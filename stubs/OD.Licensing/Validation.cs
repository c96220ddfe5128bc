// Stand-in for OD.Licensing.Validation, the licence checks of the maker's licensing library,
// written from its callers in src/Licensing.
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;

namespace OD.Licensing.Validation;

public interface IValidationFailure
{
    string Message { get; }
}

public class GeneralValidationFailure : IValidationFailure
{
    public string Message { get; set; } = "";
}

public class ValidationChain
{
    private readonly License _license;
    private readonly List<Func<License, IValidationFailure?>> _checks = new();

    internal ValidationChain(License license) => _license = license;

    public ValidationChain AssertThat(Predicate<License> predicate, IValidationFailure failure)
    {
        _checks.Add(x => predicate(x) ? null : failure);
        return this;
    }

    /// <summary>
    /// Fails when a product assembly was built after the licence expired: the build date is the
    /// assembly metadata of the given key.
    /// </summary>
    public ValidationChain ProductBuildDate(Assembly[] assemblies, string metadataKey)
    {
        foreach (var assembly in assemblies)
        {
            _checks.Add(x =>
            {
                var value = assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == metadataKey)?.Value;
                if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var buildDate))
                    return Failure($"{assembly.GetName().Name} has no build date");
                return buildDate > x.Expiration
                    ? Failure($"The licence expired on {x.Expiration:yyyy-MM-dd}, before {assembly.GetName().Name} was built")
                    : null;
            });
        }
        return this;
    }

    /// <summary>
    /// Fails unless the licence is signed with the private key of the given base64
    /// SubjectPublicKeyInfo public key.
    /// </summary>
    public ValidationChain Signature(string publicKey)
    {
        _checks.Add(x =>
        {
            try
            {
                using var ecdsa = ECDsa.Create();
                ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
                return x.Signature != null && ecdsa.VerifyData(x.SignedContent, Convert.FromBase64String(x.Signature), HashAlgorithmName.SHA256)
                    ? null
                    : Failure("The licence signature is not valid");
            }
            catch (Exception e) when (e is FormatException or CryptographicException)
            {
                return Failure("The licence signature is not valid");
            }
        });
        return this;
    }

    public ValidationChain And() => this;

    /// <summary>
    /// Runs every check and returns the failures; none means the licence is valid.
    /// </summary>
    public IEnumerable<IValidationFailure> AssertValidLicense() =>
        _checks.Select(check => check(_license)).OfType<IValidationFailure>().ToList();

    private static IValidationFailure Failure(string message) => new GeneralValidationFailure { Message = message };
}
