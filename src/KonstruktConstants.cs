/*
 * Internal constants shared across the assembly: a path separator, the configuration section name
 * and key paths, a licensing value, a property editor alias, and product names.
 */
namespace Konstrukt
{
    internal static class KonstruktConstants
    {
        internal const string PathSeperator = ",";

        internal static class Configuration
        {
            // Section
            internal const string SectionName = "Konstrukt";

            // Config paths
            internal const string ConfigPrefix = "Konstrukt:";
            /// <summary>
            /// This is ConfigPrefix followed by Id, and the colon is the .NET configuration key
            /// separator, so this key reads Id inside the Konstrukt section.
            /// </summary>
            internal const string ConfigId = "Konstrukt:Id";
        }

        internal static class Licensing
        {
            internal const string PublicSigningKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEZJjk6Na1PARehOeR7kTwg7IoTQEF54lq8APuiKfZx4L6bz4Bq9znGpa8bvziuK94FNvmUKiMkfpygTsdqbzq/w==";
        }

        internal static class PropertyEditors
        {
            internal static class Aliases
            {
                internal const string EntityPicker = "Konstrukt.EntityPicker";
            }
        }

        internal static class System
        {
            internal const string ProductName = "Konstrukt";
            internal const string ProductAlias = "konstrukt";
        }
    }
}
