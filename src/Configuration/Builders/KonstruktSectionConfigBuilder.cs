using System;
using System.Linq;
using Konstrukt.Collections;
using Konstrukt.Extensions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders
{
    // <summary>
    // Base of the builders of new and extended sections: both hold trees and dashboards.
    // </summary>
    public abstract class KonstruktSectionConfigBuilder<TBuilder, TConfig> : KonstruktParentItemConfigBuilder<TBuilder, TConfig>
        where TBuilder : KonstruktSectionConfigBuilder<TBuilder, TConfig>
        where TConfig : KonstruktParentItemConfig, IKonstruktSectionConfig
    {
        private readonly KonstruktDictionary<string, KonstruktDashboardConfigBuilder> _dashboardBuilders;

        protected KonstruktSectionConfigBuilder(KonstruktConfigBuilderContext context, TConfig config)
            : base(context, config)
        {
            _dashboardBuilders = new KonstruktDictionary<string, KonstruktDashboardConfigBuilder>();
        }

        // <summary>
        // Adds a tree with the specified configuration.
        // </summary>
        // <param name="name">The name of the tree.</param>
        // <param name="icon">The icon.</param>
        // <returns>The new <see cref="KonstruktWithSectionTreeConfigBuilder"/>.</returns>
        public KonstruktWithSectionTreeConfigBuilder AddTree(string name, string icon)
        {
            // The overloads that return the child builder let callers keep configuring the tree;
            // those taking a callback return this section builder instead, so chaining continues
            // at section level.
            var builder = KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon);
            this.AddTree(builder);
            return builder;
        }

        /// <summary>
        /// The tree is configured by the callback inside Create, before it is registered here.
        /// </summary>
        public TBuilder AddTree(string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
            AddTree(KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, null, null, treeConfig));

        public KonstruktWithSectionTreeConfigBuilder AddTree(string groupName, string name, string icon)
        {
            // A non-blank group name puts the tree in a group whose alias is derived from that
            // name.
            var builder = KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, groupName);
            this.AddTree(builder);
            return builder;
        }
        // <summary>
        // Adds a tree with the specified configuration to a group.
        // </summary>
        // <param name="groupName">Name of the group.</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        // <param name="treeConfig">The tree configuration.</param>
        public TBuilder AddTree(string groupName, string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
            AddTree(KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, groupName, null, treeConfig));

        public TBuilder AddTree(KonstruktWithSectionTreeConfigBuilder treeConfig)
        {
            // Ordinal is one-based and reflects insertion order; for example, the third tree added
            // gets 3. Keys come from the tree alias, so two trees whose names reduce to the same
            // alias are added under the same key.
            _childrenBuilders.Add(treeConfig.Alias, treeConfig.SetParent(_config).SetOrdinal(_childrenBuilders.Count + 1));

            return this.Builder;
        }
        // <summary>
        // Adds a tree with the specified configuration.
        // <para>The new tree is positioned before the tree with the specified alias</para>
        // </summary>
        // <param name="treeAlias">Alias of the tree that we refer to</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        public KonstruktWithSectionTreeConfigBuilder AddTreeBefore(string treeAlias, string name, string icon)
        {
            // The target alias is stored as given, not normalised, so it must match the target
            // tree's alias exactly as that tree reports it.
            var builder = KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, relativePosition: new KonstruktRelativePosition { TargetAlias = treeAlias, Type = KonstruktRelativePositionType.Before });
            this.AddTree(builder);
            return builder;
        }
        // <summary>
        // Adds a tree with the specified configuration.
        // <para>The new tree is positioned before the tree with the specified alias</para>
        // </summary>
        // <param name="treeAlias">Alias of the tree that we refer to</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        // <param name="treeConfig">The tree configuration.</param>
        public TBuilder AddTreeBefore(string treeAlias, string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
            AddTree(KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, relativePosition: new KonstruktRelativePosition { TargetAlias = treeAlias, Type = KonstruktRelativePositionType.Before }, treeConfig: treeConfig));
        // <summary>
        // Adds a tree with the specified configuration.
        // <para>The new tree is positioned after the tree with the specified alias</para>
        // </summary>
        // <param name="treeAlias">Alias of the tree that we refer to</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        public KonstruktWithSectionTreeConfigBuilder AddTreeAfter(string treeAlias, string name, string icon)
        {
            // Positioning is only recorded here; where the tree actually lands is resolved when
            // the position is applied.
            var builder = KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, relativePosition: new KonstruktRelativePosition { TargetAlias = treeAlias, Type = KonstruktRelativePositionType.After });
            this.AddTree(builder);
            return builder;
        }
        // <summary>
        // Adds a tree with the specified configuration.
        // <para>The new tree is positioned after the tree with the specified alias</para>
        // </summary>
        // <param name="treeAlias">Alias of the tree that we refer to</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        // <param name="treeConfig">The tree configuration.</param>
        public TBuilder AddTreeAfter(string treeAlias, string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
            AddTree(KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, relativePosition: new KonstruktRelativePosition { TargetAlias = treeAlias, Type = KonstruktRelativePositionType.After }, treeConfig: treeConfig));

        #region Dashboards

        public KonstruktDashboardConfigBuilder AddDashboard(string name)
        {
            var builder = KonstruktDashboardConfigBuilder.Create(_context, name);
            this.AddDashboard(builder);
            return builder;
        }

        public TBuilder AddDashboard(string name, Action<KonstruktDashboardConfigBuilder> dashboardConfig) =>
            AddDashboard(KonstruktDashboardConfigBuilder.Create(_context, name, dashboardConfig));

        public KonstruktDashboardConfigBuilder AddDashboardBefore(string beforeAlias, string name)
        {
            var builder = KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = beforeAlias, Type = KonstruktRelativePositionType.Before });
            this.AddDashboard(builder);
            return builder;
        }

        public TBuilder AddDashboardBefore(string beforeAlias, string name, Action<KonstruktDashboardConfigBuilder> dashboardConfig) =>
            AddDashboard(KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = beforeAlias, Type = KonstruktRelativePositionType.Before }, dashboardConfig));

        public KonstruktDashboardConfigBuilder AddDashboardAfter(string afterAlias, string name)
        {
            var builder = KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = afterAlias, Type = KonstruktRelativePositionType.After });
            this.AddDashboard(builder);
            return builder;
        }

        public TBuilder AddDashboardAfter(string afterAlias, string name, Action<KonstruktDashboardConfigBuilder> dashboardConfig) =>
            AddDashboard(KonstruktDashboardConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = afterAlias, Type = KonstruktRelativePositionType.After }, dashboardConfig));

        public TBuilder AddDashboard(KonstruktDashboardConfigBuilder dashboardConfig)
        {
            // Dashboards keep their own one-based ordinal sequence, separate from the trees.
            _dashboardBuilders.Add(dashboardConfig.Alias, dashboardConfig.SetParent(_config).SetOrdinal(_dashboardBuilders.Count + 1));
            return this.Builder;
        }

        #endregion

        // <summary>
        // Builds the trees and other children, then the dashboards.
        // </summary>
        public override TConfig Build()
        {
            base.Build();
            _dashboardBuilders.Values.Select(x => x.Build()).ForEach(b => _config.Dashboards.Add(b.Alias, b));
            return _config;
        }

        // <summary>
        // Indexes the built trees, and the collections they hold into the given dictionary.
        // </summary>
        protected void PopulateSelectors(KonstruktDictionary<string, KonstruktCollectionConfig> collections)
        {
            // Populate selector dictionaries
            foreach (var tree in _config.Children.Values.OfType<KonstruktTreeConfig>())
            {
                // Only children that are trees feed the lookup dictionaries, and only collections
                // held directly in a tree's Items are indexed; Add on an existing key depends on
                // the dictionary type, so duplicate aliases across trees need care.
                _config.Trees.Add(tree.Alias, tree);
                foreach (var collection in tree.Items.Values.OfType<KonstruktCollectionConfig>())
                {
                    collections.Add(collection.Alias, collection);
                }
            }
        }
    }

    // <summary>
    // A type used to construct a new <see cref="KonstruktSectionConfig"/>
    // </summary>
    public class KonstruktSectionConfigBuilder : KonstruktSectionConfigBuilder<KonstruktSectionConfigBuilder, KonstruktSectionConfig>
    {
        // <inheritdoc />
        protected override KonstruktSectionConfigBuilder Builder => this;

        public static KonstruktSectionConfigBuilder Create(KonstruktConfigBuilderContext context, string name, Action<KonstruktSectionConfigBuilder> configure = null) =>
            Create(context, name, null, configure);

        public static KonstruktSectionConfigBuilder Create(KonstruktConfigBuilderContext context, string name, KonstruktRelativePosition relativePosition, Action<KonstruktSectionConfigBuilder> configure = null)
        {
            var config = new KonstruktSectionConfig(name.ToSafeAlias(context.ShortStringHelper).ToLower(), name)
            {
                RelativePosition = relativePosition
            };
            return new KonstruktSectionConfigBuilder(context, config, configure);
        }

        private KonstruktSectionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktSectionConfig config, Action<KonstruktSectionConfigBuilder> configure)
            : base(context, config)
        {
            configure?.Invoke(this);
        }

        // <summary>
        // Builds this instance, indexing its trees and their collections.
        // </summary>
        public override KonstruktSectionConfig Build()
        {
            base.Build();
            PopulateSelectors(_config.Collections);
            return _config;
        }
    }
}
