/*
 * Section-level config holding dashboards, trees, with-tree configs and collections, and reporting
 * Section as its collection source type.
 */
using System.ComponentModel.DataAnnotations;
using Konstrukt.Collections;
using Konstrukt.Configuration.Collections;
using Konstrukt.Models;

namespace Konstrukt.Configuration
{
    public class KonstruktWithSectionConfig : KonstruktParentItemConfig, IKonstruktCollectionSourceConfig, IKonstruktSectionConfig
    {
        public KonstruktCollectionSourceType CollectionSourceType { get { return KonstruktCollectionSourceType.Section; } }
        public KonstruktDictionary<string, KonstruktDashboardConfig> Dashboards { get; internal set; }
        public KonstruktDictionary<string, KonstruktTreeConfig> Trees { get; internal set; }
        public KonstruktDictionary<string, KonstruktWithTreeConfig> WithTrees { get; internal set; }
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }
        /// <summary>
        /// The explicit IKonstruktSectionConfig members read and write the same public properties,
        /// so assigning through the interface replaces the dictionary the public property returns.
        /// </summary>
        KonstruktDictionary<string, KonstruktDashboardConfig> IKonstruktSectionConfig.Dashboards
        {
            get { return Dashboards; }
            set { Dashboards = value; }
        }
        KonstruktDictionary<string, KonstruktTreeConfig> IKonstruktSectionConfig.Trees
        {
            get { return Trees; }
            set { Trees = value; }
        }

        /// <summary>
        /// The alias goes to KonstruktParentItemConfig; the validator rejects a with-section whose
        /// alias is also a registered section.
        /// </summary>
        internal KonstruktWithSectionConfig(string alias) : base(alias)  
        {
            // All four dictionaries start empty, so a newly built config has no null collections.
            Dashboards = new KonstruktDictionary<string, KonstruktDashboardConfig>();
            Trees = new KonstruktDictionary<string, KonstruktTreeConfig>();
            WithTrees = new KonstruktDictionary<string, KonstruktWithTreeConfig>();
            Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
        }
    }
}
