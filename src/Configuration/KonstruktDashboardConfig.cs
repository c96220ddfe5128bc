using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using Konstrukt.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Umbraco.Cms.Core.Dashboards;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of a Konstrukt dashboard
    /// </summary>
    public class KonstruktDashboardConfig : KonstruktParentItemConfig, IKonstruktCollectionSourceConfig
    {
        /// <summary>
        /// Returns <see cref="Models.KonstruktCollectionSourceType.Dashboard"/>
        /// </summary>
        public KonstruktCollectionSourceType CollectionSourceType => KonstruktCollectionSourceType.Dashboard;
        /// <summary>
        /// Gets the dashboard name
        /// </summary>
        [Required]
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the position of the dashboard in relation to others
        /// </summary>
        /// <remarks>
        /// Set to <see cref="KonstruktRelativePositionType.Null"/> (default) to position first, <see cref="KonstruktRelativePositionType.Before"/> to position before or <see cref="KonstruktRelativePositionType.After"/> to position after
        /// </remarks>
        public KonstruktRelativePosition RelativePosition { get; internal set; }
        /// <summary>
        /// Gets the visibility of the dashboard
        /// </summary>
        public KonstruktDashboardVisibilityConfig Visibility { get; internal set; }
        /// <summary>
        /// Gets the collections on the dashboard
        /// </summary>
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }
        /// <summary>
        /// The path is always -1
        /// </summary>
        public override string Path => "-1";
        /// <summary>
        /// Visibility and RelativePosition stay null until a builder sets them.
        /// </summary>
        internal KonstruktDashboardConfig(string alias, string name) : base(alias)
        {
            this.Name = name;
            // Only Collections is initialized. The Children and Items dictionaries come from the
            // base class.
            this.Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
        }
    }
    /// <summary>
    /// Represents the configuration of a dashboard's visibility
    /// </summary>
    public class KonstruktDashboardVisibilityConfig
    {
        /// <summary>
        /// The sections to apply the dashboard to
        /// </summary>
        public IEnumerable<string> Sections { get; internal set; }
        /// <summary>
        /// The access rules for the dashboard
        /// </summary>
        public IEnumerable<IAccessRule> AccessRules { get; internal set; }
    }
}
