/*
 * Checks that a loaded license names the given product and also passes the library's general
 * validity assertions.
 */
using System.Linq;
using OD.Licensing;
using OD.Licensing.Validation;

namespace Konstrukt.Licensing
{
    internal static class LicenseExtensions
    {
        internal static bool IsLicenseForProduct(this License license, string productName)
        {
            var invalidMessages = license.Validate()
                .AssertThat(x => x.Product == productName, new GeneralValidationFailure
                {
                    Message = "License is not for the " + productName + " product"
                })
                .AssertValidLicense();

            // An empty set of failure messages means the product check and the validity check both
            // passed.
            return !invalidMessages.Any();
        }
    }
}
