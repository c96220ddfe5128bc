using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a tree folder
    /// </summary>
    public class KonstruktFolderConfig : KonstruktParentItemConfig
    {
        /// <summary>
        /// Gets the name of the folder
        /// </summary>
        [Required]
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the icon of the folder
        /// </summary>
        [Required]
        public string Icon { get; internal set; }
        /// <summary>
        /// Gets the icon color of the folder
        /// </summary>
        public string IconColor { get; internal set; }
        /// <summary>
        /// Creates a new Konstrukt tree folder
        /// </summary>
        /// <param name="alias">The alias of the folder</param>
        /// <param name="name">The name of the folder</param>
        /// <param name="icon">The icon of the folder</param>
        /// <param name="iconColor">The icon color of the folder</param>
        public KonstruktFolderConfig(
            string alias,
            string name,
            string icon = null,
            string iconColor = null) : base(alias)
        {
            // A null icon falls back to "icon-folder", which keeps the [Required] Icon filled. The
            // icon color has no default.
            this.Name = name;
            this.Icon = icon ?? "icon-folder";
            this.IconColor = iconColor;
        }
    }
}
