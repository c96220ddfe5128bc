using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using System.Runtime.CompilerServices;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for Konstrukt
    /// </summary>
    public class KonstruktConfig
    {
        /// <summary>
        /// Gets the <see cref="KonstruktSectionConfig">sections</see> of the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktSectionConfig> Sections { get; internal set; }
        /// <summary>
        /// Gets the sections to hide in the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktWithSectionConfig> WithSections { get; internal set; }
        /// <summary>
        /// Gets the <see cref="KonstruktTreeConfig">section trees</see> of the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktTreeConfig> Trees { get; internal set; }
        /// <summary>
        /// Gets the <see cref="KonstruktContextAppConfig">context apps</see> of the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktContextAppConfig> ContextApps { get; internal set; }
        /// <summary>
        /// Gets the <see cref="KonstruktDashboardConfig">dashboards</see> of the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktDashboardConfig> Dashboards { get; internal set; }
        /// <summary>
        /// Gets the virtual sub trees of the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktVirtualSubTreeConfig> VirtualSubTrees { get; internal set; }
        /// <summary>
        /// Gets the <see cref="KonstruktCollectionConfig">collections</see> of the Konstrukt backoffice
        /// </summary>
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }
        /// <summary>
        /// Gets the configs mapped to collection sources
        /// </summary>
        public KonstruktDictionary<string, IKonstruktCollectionSourceConfig> CollectionSourceMap { get; internal set; }
        /// <summary>
        /// Creates a new Konstrukt config
        /// </summary>
        internal KonstruktConfig()
        {
            // Every dictionary starts empty. A config built with no configurators is still valid
            // to enumerate.
            this.Sections = new KonstruktDictionary<string, KonstruktSectionConfig>();
            this.WithSections = new KonstruktDictionary<string, KonstruktWithSectionConfig>();
            this.Trees = new KonstruktDictionary<string, KonstruktTreeConfig>();
            this.ContextApps = new KonstruktDictionary<string, KonstruktContextAppConfig>();
            this.Dashboards = new KonstruktDictionary<string, KonstruktDashboardConfig>();
            this.VirtualSubTrees = new KonstruktDictionary<string, KonstruktVirtualSubTreeConfig>();
            this.Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
            this.CollectionSourceMap = new KonstruktDictionary<string, IKonstruktCollectionSourceConfig>();
        }
    }
}
