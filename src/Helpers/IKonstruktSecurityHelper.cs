/*
 * Contract for turning a string into encrypted text with Encrypt and back again with Decrypt.
 */
using Konstrukt.Configuration;
using Konstrukt.Services;
using Microsoft.AspNetCore.DataProtection;

namespace Konstrukt.Helpers
{
    public interface IKonstruktSecurityHelper
    {
        string Encrypt(string input);

        string Decrypt(string input);
    }
}
