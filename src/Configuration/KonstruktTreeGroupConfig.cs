using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt tree group
    /// </summary>
    public class KonstruktTreeGroupConfig : KonstruktParentItemConfig, IExcludeFromPath
    {
        /// <summary>
        /// Gets the name of the Konstrukt tree group
        /// </summary>
        [Required]
        public string Name { get; internal set; }
        /// <summary>
        /// Creates the tree group
        /// </summary>
        public KonstruktTreeGroupConfig(string alias, string name)
            : base(alias)
        {
            // A tree group is marked IExcludeFromPath, so it does not add a segment to the path of
            // its children.
            this.Name = name;
        }
    }
}
