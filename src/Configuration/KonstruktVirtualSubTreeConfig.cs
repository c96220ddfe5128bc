using System;
using System.ComponentModel.DataAnnotations;
using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.VirtualSubTrees;
using Konstrukt.Configuration.Collections;
using Konstrukt.Models;
using Umbraco.Cms.Core.Trees;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Configuration for a virtual sub-tree that shows collections inside an existing tree of a
    /// section. Its alias is generated, so two sub-trees never share an alias.
    /// </summary>
    public class KonstruktVirtualSubTreeConfig : KonstruktParentItemConfig, IKonstruktCollectionSourceConfig, IKonstruktTreeConfig
    {
        public KonstruktCollectionSourceType CollectionSourceType { get { return KonstruktCollectionSourceType.VirtualSubTree; } }
        [Required]
        public string SectionAlias { get; internal set; }
        [Required]
        public string TreeAlias { get; internal set; }
        public KonstruktRelativePosition<TreeNode> RelativePosition { get; internal set; }
        public Predicate<KonstruktVirtualSubTreeFilterContext> VisibilityExpression { get; internal set; }
        [Required]
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }
        /// <summary>
        /// Fixed at "-1" because virtual sub-trees always sit directly under their tree, not under
        /// another item.
        /// </summary>
        public override string Path => "-1"; //Virtual sub-trees are always directly under their tree

        /// <summary>
        /// The alias is "kvst" plus a new GUID in lowercase hex, so each instance gets a fresh alias
        /// that passes the alias pattern.
        /// </summary>
        internal KonstruktVirtualSubTreeConfig(string sectionAlias, string treeAlias, Predicate<KonstruktVirtualSubTreeFilterContext> visibility) : base($"kvst{Guid.NewGuid():N}")  
        {
            SectionAlias = sectionAlias;
            TreeAlias = treeAlias;
            VisibilityExpression = visibility;
            // Starts empty so collections can be added without a null check.
            Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
        }
    }
}
