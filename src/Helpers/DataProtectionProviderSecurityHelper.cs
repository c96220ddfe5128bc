/*
 * Encrypts and decrypts strings through ASP.NET Core data protection, creating a protector with
 * the same purpose string on both calls. Unprotect only accepts payloads made under a matching
 * purpose, so Decrypt can read what Encrypt produced, and it throws on any other input.
 */
using Microsoft.AspNetCore.DataProtection;

namespace Konstrukt.Helpers
{
    public class DataProtectionProviderSecurityHelper : IKonstruktSecurityHelper
    {
        private readonly IDataProtectionProvider _dataProtectionProvider;
        public DataProtectionProviderSecurityHelper(IDataProtectionProvider dataProtectionProvider)
        {
            _dataProtectionProvider = dataProtectionProvider;
        }

        public string Encrypt(string input)
        {
            return _dataProtectionProvider.CreateProtector("SecurityHelper").Protect(input);
        }

        public string Decrypt(string input)
        {
            return _dataProtectionProvider.CreateProtector("SecurityHelper").Unprotect(input);
        }
    }
}
