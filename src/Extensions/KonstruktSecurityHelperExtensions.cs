using System.Security.Cryptography;
using Konstrukt.Helpers;

namespace Konstrukt.Extensions
{
    internal static class KonstruktSecurityHelperExtensions
    {
        /// <summary>
        /// Attempts to decrypt a value but - if it fails - will return the original value assuming that it was unencrypted to start with
        /// </summary>
        public static string TryDecrypt(this IKonstruktSecurityHelper securityHelper, string input)
        {
            try
            {
                return securityHelper.Decrypt(input);
            }
            catch (CryptographicException)
            {
                return input;
            }
        }
    }
}
