namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the settings for Konstrukt
    /// </summary>
    public class KonstruktSettings
    {
        /// <summary>
        /// Gets the ID of the website
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Gets the licensing settings
        /// </summary>
        public KonstruktLicensingSettings Licensing { get; set; }
        /// <summary>
        /// Creates new Konstrukt settings
        /// </summary>
        public KonstruktSettings()
        {
            // Licensing is never null after construction, although Directory inside it may be.
            this.Licensing = new KonstruktLicensingSettings();
        }
    }

    /// <summary>
    /// Represents the Konstrukt licensing settings
    /// </summary>
    public class KonstruktLicensingSettings
    {
        /// <summary>
        /// The directory where licenses are stored
        /// </summary>
        public string Directory { get; set; }
    }
}
