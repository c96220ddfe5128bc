using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using Konstrukt.Models;
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt section
    /// </summary>
    public class KonstruktSectionConfig : KonstruktParentItemConfig, IKonstruktCollectionSourceConfig, IKonstruktSectionConfig
    {
        /// <summary>
        /// Returns <see cref="Models.KonstruktCollectionSourceType.Section"/>
        /// </summary>
        public KonstruktCollectionSourceType CollectionSourceType => KonstruktCollectionSourceType.Section;
        /// <summary>
        /// The name of the Konstrukt section
        /// </summary>
        [Required]
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the position of the section in relation to others
        /// </summary>
        /// <remarks>
        /// Set to <see cref="KonstruktRelativePositionType.Null"/> (default) to position first, <see cref="KonstruktRelativePositionType.Before"/> to position before or <see cref="KonstruktRelativePositionType.After"/> to position after
        /// </remarks>
        public KonstruktRelativePosition RelativePosition { get; internal set; }
        /// <summary>
        /// Gets the dashboards
        /// </summary>
        public KonstruktDictionary<string, KonstruktDashboardConfig> Dashboards { get; internal set; }
        /// <summary>
        /// Gets the trees
        /// </summary>
        public KonstruktDictionary<string, KonstruktTreeConfig> Trees { get; internal set; }
        /// <summary>
        /// Gets the collections
        /// </summary>
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }
        /// <summary>
        /// Gets the section dashboards
        /// </summary>
        KonstruktDictionary<string, KonstruktDashboardConfig> IKonstruktSectionConfig.Dashboards { get => Dashboards; set => Dashboards = value; }
        /// <summary>
        /// Gets the section trees
        /// </summary>
        KonstruktDictionary<string, KonstruktTreeConfig> IKonstruktSectionConfig.Trees { get => Trees; set => Trees = value; }
        /// <summary>
        /// Dashboards, trees and collections start empty. RelativePosition stays null, which gives
        /// the default "position first" behaviour described on the property.
        /// </summary>
        internal KonstruktSectionConfig(
            string alias,
            string name) : base(alias)
        {
            this.Name = name;
            this.Dashboards = new KonstruktDictionary<string, KonstruktDashboardConfig>();
            this.Trees = new KonstruktDictionary<string, KonstruktTreeConfig>();
            this.Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
        }
    }
}
