/*
 * Tree-level config holding context apps, virtual sub-trees and collections under an alias passed
 * to KonstruktParentItemConfig; unlike the section config, it declares no collection source type.
 */
using Konstrukt.Collections;
using Konstrukt.Configuration.Collections;
using Konstrukt.Configuration.ContextApps;

namespace Konstrukt.Configuration
{
    public class KonstruktWithTreeConfig : KonstruktParentItemConfig, IKonstruktTreeConfig
    {
        public KonstruktDictionary<string, KonstruktContextAppConfig> ContextApps { get; internal set; }
        public KonstruktDictionary<string, KonstruktVirtualSubTreeConfig> VirtualSubTrees { get; internal set; }
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }

        internal KonstruktWithTreeConfig(string alias) : base(alias)  
        {
            // The three dictionaries start empty, so a new config has no null collections to guard
            // against.
            ContextApps = new KonstruktDictionary<string, KonstruktContextAppConfig>();
            VirtualSubTrees = new KonstruktDictionary<string, KonstruktVirtualSubTreeConfig>();
            Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
        }
    }
}
