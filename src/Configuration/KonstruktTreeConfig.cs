using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt tree
    /// </summary>
    public class KonstruktTreeConfig : KonstruktParentItemConfig, IKonstruktTreeConfig
    {
        /// <summary>
        /// Gets the section alias the tree is in
        /// </summary>
        public string SectionAlias => Parent?.Alias;
        /// <summary>
        /// Gets the name of the Konstrukt tree
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the group alias of the Konstrukt tree
        /// </summary>
        public string GroupAlias { get; internal set; }
        /// <summary>
        /// Gets the group name of the Konstrukt tree
        /// </summary>
        public string GroupName { get; internal set; }
        /// <summary>
        /// Gets the icon of the Konstrukt tree
        /// </summary>
        public string Icon { get; internal set; }
        /// <summary>
        /// Gets the icon color of the Konstrukt tree
        /// </summary>
        public string IconColor { get; internal set; }
        /// <summary>
        /// Gets the position of the tree in relation to others
        /// </summary>
        /// <remarks>
        /// Set to <see cref="KonstruktRelativePositionType.Null"/> (default) to position first, <see cref="KonstruktRelativePositionType.Before"/> to position before or <see cref="KonstruktRelativePositionType.After"/> to position after
        /// </remarks>
        public KonstruktRelativePosition RelativePosition { get; internal set; }
        /// <summary>
        /// Gets the groups of the Konstrukt tree
        /// </summary>
        public KonstruktDictionary<string, KonstruktTreeGroupConfig> Groups { get; internal set; }
        /// <summary>
        /// The path is always -1
        /// </summary>
        public override string Path => "-1";
        /// <summary>
        /// The icon always starts as "icon-folder". GroupAlias, GroupName and IconColor stay null.
        /// SectionAlias stays null until a Parent is assigned.
        /// </summary>
        internal KonstruktTreeConfig(string alias, string name) : base(alias)
        {
            this.Name = name;
            this.Icon = "icon-folder";
            this.Groups = new KonstruktDictionary<string, KonstruktTreeGroupConfig>();
        }
    }
}
