using System;
using System.Linq;
using Konstrukt.Collections;
using Konstrukt.Extensions;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders
{
    // <summary>
    // A type used to construct a <see cref="KonstruktWithSectionConfig"/> to assign to a Konstrukt section
    // </summary>
    public class KonstruktWithSectionConfigBuilder : KonstruktSectionConfigBuilder<KonstruktWithSectionConfigBuilder, KonstruktWithSectionConfig>
    {
        // <summary>
        // A collection of <see cref="KonstruktWithTreeConfigBuilder" />
        // </summary>
        private readonly KonstruktDictionary<string, KonstruktWithTreeConfigBuilder> _withTreeBuilders;

        // <inheritdoc />
        protected override KonstruktWithSectionConfigBuilder Builder => this;

        // <summary>
        // Creates a new <see cref="KonstruktWithSectionConfigBuilder"/>
        // </summary>
        public static KonstruktWithSectionConfigBuilder Create(KonstruktConfigBuilderContext context, string alias, Action<KonstruktWithSectionConfigBuilder> configure = null)
        {
            // Section aliases are normalised the same way as tree and folder aliases: safe alias,
            // then lowercase.
            alias = alias.ToSafeAlias(context.ShortStringHelper).ToLower();
            var resultConfig = new KonstruktWithSectionConfig(alias);
            var resultBuilder = new KonstruktWithSectionConfigBuilder(context, resultConfig, configure);
            return resultBuilder;
        }

        // <summary>
        // Initializes a new instance of the <see cref="KonstruktWithSectionConfigBuilder"/> class.
        // </summary>
        private KonstruktWithSectionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktWithSectionConfig config, Action<KonstruktWithSectionConfigBuilder> configure = null)
            : base(context, config)
        {
            // The dictionary must exist before configure runs, because the callback may call
            // WithTree and add to it straight away.
            _withTreeBuilders = new KonstruktDictionary<string, KonstruktWithTreeConfigBuilder>();
            if (configure != null)
                configure(this);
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
        public KonstruktWithSectionConfigBuilder AddTree(string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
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
        public KonstruktWithSectionConfigBuilder AddTree(string groupName, string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
            AddTree(KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, groupName, null, treeConfig));

        public KonstruktWithSectionConfigBuilder AddTree(KonstruktWithSectionTreeConfigBuilder treeConfig)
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
        public KonstruktWithSectionConfigBuilder AddTreeBefore(string treeAlias, string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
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
        public KonstruktWithSectionConfigBuilder AddTreeAfter(string treeAlias, string name, string icon, Action<KonstruktWithSectionTreeConfigBuilder> treeConfig) =>
            AddTree(KonstruktWithSectionTreeConfigBuilder.Create(_context, name, icon, relativePosition: new KonstruktRelativePosition { TargetAlias = treeAlias, Type = KonstruktRelativePositionType.After }, treeConfig: treeConfig));

        /// <summary>
        /// WithTree extends an existing tree, identified by alias, instead of adding a new one.
        /// </summary>
        public KonstruktWithTreeConfigBuilder WithTree(string alias)
        {
            var builder = KonstruktWithTreeConfigBuilder.Create(_context, alias);
            this.WithTree(builder);
            return builder;
        }

        public KonstruktWithSectionConfigBuilder WithTree(string alias, Action<KonstruktWithTreeConfigBuilder> withTreeConfig) =>
            WithTree(KonstruktWithTreeConfigBuilder.Create(_context, alias, withTreeConfig));

        public KonstruktWithSectionConfigBuilder WithTree(KonstruktWithTreeConfigBuilder withTreeConfig)
        {
            // WithTree builders keep their own one-based ordinal sequence, separate from the
            // sequence of added trees.
            _withTreeBuilders.Add(withTreeConfig.Alias, withTreeConfig.SetParent(_config).SetOrdinal(_withTreeBuilders.Count + 1));

            return this;
        }

        // <summary>
        // Builds this instance.
        // </summary>
        public override KonstruktWithSectionConfig Build()
        {
            // Base build runs first so that _config.Children is populated before it is read below.
            base.Build();

            // Built extension trees are keyed by their own alias in WithTrees.
            _withTreeBuilders.Values.Select(x => x.Build()).ForEach(b => _config.WithTrees.Add(b.Alias, b));

            // Populate selector dictionaries
            foreach (var tree in _config.Children.Values.OfType<KonstruktTreeConfig>())
            {
                // Only children that are trees feed the lookup dictionaries, and only collections
                // held directly in a tree's Items are indexed; Add on an existing key depends on
                // the dictionary type, so duplicate aliases across trees need care.
                _config.Trees.Add(tree.Alias, tree);
                foreach (var collection in tree.Items.Values.OfType<KonstruktCollectionConfig>())
                {
                    _config.Collections.Add(collection.Alias, collection);
                }
            }

            return _config;
        }
    }
}
