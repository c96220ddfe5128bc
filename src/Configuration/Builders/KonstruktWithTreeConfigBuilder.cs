using System;
using System.Linq;
using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.VirtualSubTrees;
using Konstrukt.Configuration.ContextApps;
using Konstrukt.Extensions;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Trees;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders
{
    // <summary>
    // A type used to construct a <see cref="KonstruktWithTreeConfig"/> hierarchy to assign to a Konstrukt tree
    // </summary>
    public class KonstruktWithTreeConfigBuilder : KonstruktParentItemConfigBuilder<KonstruktWithTreeConfigBuilder, KonstruktWithTreeConfig>
    {
        /// <summary>
        /// A collection of <see cref="KonstruktContextAppConfigBuilder" />
        /// </summary>
        private readonly KonstruktDictionary<string, KonstruktContextAppConfigBuilder> _contextAppBuilders;
        /// <summary>
        /// Virtual sub-tree builders are kept separate from context app builders and are built into
        /// VirtualSubTrees.
        /// </summary>
        private readonly KonstruktDictionary<string, KonstruktVirtualSubTreeConfigBuilder> _virtualSubTreeBuilders;

        // <inheritdoc/>
        protected override KonstruktWithTreeConfigBuilder Builder => this;

        // <summary>
        // Creates a new <see cref="KonstruktWithTreeConfigBuilder"/>
        // </summary>
        public static KonstruktWithTreeConfigBuilder Create(KonstruktConfigBuilderContext context, string alias, Action<KonstruktWithTreeConfigBuilder> configure = null)
        {
            alias = alias.ToSafeAlias(context.ShortStringHelper).ToLower();
            var resultConfig = new KonstruktWithTreeConfig(alias);
            return new KonstruktWithTreeConfigBuilder(context, resultConfig, configure);
        }

        // <summary>
        // Initializes a new instance of the <see cref="KonstruktWithTreeConfigBuilder"/> class.
        // </summary>
        private KonstruktWithTreeConfigBuilder(KonstruktConfigBuilderContext context, KonstruktWithTreeConfig config, Action<KonstruktWithTreeConfigBuilder> configure = null)
            : base(context, config)
        {
            // Both dictionaries are created before configure runs, so the callback can add virtual
            // sub-trees and context apps.
            _contextAppBuilders = new KonstruktDictionary<string, KonstruktContextAppConfigBuilder>();
            _virtualSubTreeBuilders = new KonstruktDictionary<string, KonstruktVirtualSubTreeConfigBuilder>();
            if (configure != null)
                configure(this);
        }

        #region VirtualSubTree

        // <summary>
        // Opens a nested builder to define a virtual sub-tree
        // </summary>
        // <returns>The new <see cref="KonstruktVirtualSubTreeConfigBuilder" /></returns>
        public KonstruktVirtualSubTreeConfigBuilder AddVirtualSubTree(Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp)
        {
            // The visibility predicate decides, for each container node, whether this virtual
            // sub-tree is shown.
            var builder = KonstruktVirtualSubTreeConfigBuilder.Create(_context, visibilityExp: visibilityExp);

            this.AddVirtualSubTree(builder);
            return builder;
        }

        // <summary>
        // Adds a virtual sub-tree with the specified configuration.
        // </summary>
        // <param name="visibilityExp">The visibility expression.</param>
        // <param name="virtualNodeConfig">The virtual node configuration.</param>
        public KonstruktWithTreeConfigBuilder AddVirtualSubTree(Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Action<KonstruktVirtualSubTreeConfigBuilder> virtualNodeConfig) =>
            AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder.Create(_context, visibilityExp: visibilityExp, configure: virtualNodeConfig));

        // <summary>
        // Adds a virtual sub-tree with the specified configuration.
        // </summary>
        // <param name="virtualNodeConfig">The virtual node configuration.</param>
        public KonstruktWithTreeConfigBuilder AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder virtualNodeConfig)
        {
            // Sub-trees get a one-based ordinal in the order they were added, keyed by their
            // alias.
            _virtualSubTreeBuilders.Add(virtualNodeConfig.Alias, virtualNodeConfig.SetParent(_config).SetOrdinal(_virtualSubTreeBuilders.Count + 1));

            return this;
        }

        // <summary>
        // Adds a virtual sub-tree with the specified configuration.
        // <para>The new virtual-sub tree is positioned before the matching tree node</para>
        // </summary>
        // <param name="matchExp">The expression matching the tree node.</param>
        public KonstruktVirtualSubTreeConfigBuilder AddVirtualSubTreeBefore(Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp)
        {
            // The match predicate picks the existing tree node that this sub-tree is placed
            // relative to.
            var builder = KonstruktVirtualSubTreeConfigBuilder.Create(_context, visibilityExp: visibilityExp)
                .PositionBefore(matchExp);
            this.AddVirtualSubTree(builder);
            return builder;
        }
        // <summary>
        // Adds a virtual sub-tree with the specified configuration.
        // <para>The new virtual-sub tree is positioned before the matching tree node</para>
        // </summary>
        // <param name="matchExp">The expression matching the tree node.</param>
        // <param name="virtualNodeConfig">The virtual node configuration.</param>
        public KonstruktWithTreeConfigBuilder AddVirtualSubTreeBefore(Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp, Action<KonstruktVirtualSubTreeConfigBuilder> virtualNodeConfig) =>
            AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder.Create(_context, visibilityExp: visibilityExp, configure: virtualNodeConfig).PositionBefore(matchExp));
        // <summary>
        // Adds a virtual sub-tree with the specified configuration.
        // <para>The new virtual-sub tree is positioned after the matching tree node</para>
        // </summary>
        // <param name="matchExp">The expression matching the tree node.</param>
        public KonstruktVirtualSubTreeConfigBuilder AddVirtualSubTreeAfter(Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp)
        {
            var builder = KonstruktVirtualSubTreeConfigBuilder.Create(_context, visibilityExp: visibilityExp)
                .PositionAfter(matchExp);
            this.AddVirtualSubTree(builder);
            return builder;
        }
        // <summary>
        // Adds a virtual sub-tree with the specified configuration.
        // <para>The new virtual-sub tree is positioned after the matching tree node</para>
        // </summary>
        // <param name="matchExp">The expression matching the tree node.</param>
        // <param name="virtualNodeConfig">The virtual node configuration.</param>
        public KonstruktWithTreeConfigBuilder AddVirtualSubTreeAfter(Predicate<KonstruktVirtualSubTreeFilterContext> visibilityExp, Predicate<TreeNode> matchExp, Action<KonstruktVirtualSubTreeConfigBuilder> virtualNodeConfig) =>
            AddVirtualSubTree(KonstruktVirtualSubTreeConfigBuilder.Create(_context, visibilityExp: visibilityExp, configure: virtualNodeConfig).PositionAfter(matchExp));

        #endregion

        #region ContextApps

        // <summary>
        // Adds a context app to the parent tree with the specified name.
        // </summary>
        public KonstruktContextAppConfigBuilder AddContextApp(string name) =>
            AddContextApp(name, icon: null);
        // <summary>
        // Adds a context app to the parent tree with the specified name and configuration.
        // </summary>
        public KonstruktWithTreeConfigBuilder AddContextApp(string name, Action<KonstruktContextAppConfigBuilder> contextAppConfig) =>
            AddContextApp(name, icon: null, contextAppConfig);

        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // </summary>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        public KonstruktContextAppConfigBuilder AddContextApp(string name, string icon)
        {
            // Context apps use their own one-based ordinal sequence.
            var builder = KonstruktContextAppConfigBuilder.Create(_context, name, icon);
            this.AddContextApp(builder);
            return builder;
        }
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // </summary>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        // <param name="contextAppConfig">The context app configuration.</param>
        public KonstruktWithTreeConfigBuilder AddContextApp(string name, string icon, Action<KonstruktContextAppConfigBuilder> contextAppConfig) =>
            AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, icon, contextAppConfig));

        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned before the context app with the specified alias</para>
        // </summary>
        // <param name="beforeAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        public KonstruktContextAppConfigBuilder AddContextAppBefore(string beforeAlias, string name)
        {
            // This overload is passed a position and no icon; which Create overload receives it
            // decides how the arguments are bound.
            var builder = KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = beforeAlias, Type = KonstruktRelativePositionType.Before });
            this.AddContextApp(builder);
            return builder;
        }
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned before the context app with the specified alias</para>
        // </summary>
        // <param name="beforeAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        // <param name="contextAppConfig">The context app configuration.</param>
        public KonstruktWithTreeConfigBuilder AddContextAppBefore(string beforeAlias, string name, Action<KonstruktContextAppConfigBuilder> contextAppConfig) =>
            AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = beforeAlias, Type = KonstruktRelativePositionType.Before }, contextAppConfig));
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned before the context app with the specified alias</para>
        // </summary>
        // <param name="beforeAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        public KonstruktContextAppConfigBuilder AddContextAppBefore(string beforeAlias, string name, string icon)
        {
            var builder = KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition { TargetAlias = beforeAlias, Type = KonstruktRelativePositionType.Before });
            this.AddContextApp(builder);
            return builder;
        }
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned before the context app with the specified alias</para>
        // </summary>
        // <param name="beforeAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        // <param name="contextAppConfig">The context app configuration.</param>
        public KonstruktWithTreeConfigBuilder AddContextAppBefore(string beforeAlias, string name, string icon, Action<KonstruktContextAppConfigBuilder> contextAppConfig) =>
            AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition { TargetAlias = beforeAlias, Type = KonstruktRelativePositionType.Before }, contextAppConfig));

        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned after the context app with the specified alias</para>
        // </summary>
        // <param name="afterAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        public KonstruktContextAppConfigBuilder AddContextAppAfter(string afterAlias, string name)
        {
            var builder = KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = afterAlias, Type = KonstruktRelativePositionType.After });
            this.AddContextApp(builder);
            return builder;
        }
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned after the context app with the specified alias</para>
        // </summary>
        // <param name="afterAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        // <param name="contextAppConfig">The context app configuration.</param>
        public KonstruktWithTreeConfigBuilder AddContextAppAfter(string afterAlias, string name, Action<KonstruktContextAppConfigBuilder> contextAppConfig) =>
            AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, new KonstruktRelativePosition { TargetAlias = afterAlias, Type = KonstruktRelativePositionType.After }, contextAppConfig));
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned after the context app with the specified alias</para>
        // </summary>
        // <param name="afterAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        public KonstruktContextAppConfigBuilder AddContextAppAfter(string afterAlias, string name, string icon)
        {
            var builder = KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition { TargetAlias = afterAlias, Type = KonstruktRelativePositionType.After });
            this.AddContextApp(builder);
            return builder;
        }
        // <summary>
        // Adds a context app to the parent tree with the specified configuration.
        // <para>The new context app is positioned after the context app with the specified alias</para>
        // </summary>
        // <param name="afterAlias">The alias of the context app to which we refer</param>
        // <param name="name">The name.</param>
        // <param name="icon">The icon.</param>
        // <param name="contextAppConfig">The context app configuration.</param>
        public KonstruktWithTreeConfigBuilder AddContextAppAfter(string afterAlias, string name, string icon, Action<KonstruktContextAppConfigBuilder> contextAppConfig) =>
            AddContextApp(KonstruktContextAppConfigBuilder.Create(_context, name, icon, new KonstruktRelativePosition { TargetAlias = afterAlias, Type = KonstruktRelativePositionType.After }, contextAppConfig));

        // <summary>
        // Adds a context app with the specific configuration.
        // </summary>
        public KonstruktWithTreeConfigBuilder AddContextApp(KonstruktContextAppConfigBuilder contextAppConfig)
        {
            // Unlike sub-trees, context apps are not given a parent here; the tree alias is
            // applied later through the visibility wrapper in Build.
            _contextAppBuilders.Add(contextAppConfig.Alias, contextAppConfig.SetOrdinal(_contextAppBuilders.Count + 1));
            return this;
        }

        #endregion

        // <summary>
        // Builds this instance.
        // </summary>
        public override KonstruktWithTreeConfig Build()
        {
            // Base build must run first so that Items and Parent are ready for the steps below.
            base.Build();

            foreach (var virtualNode in _virtualSubTreeBuilders)
            {
                var virtualNodeConfig = virtualNode.Value.Build();
                // Sub-trees inherit section and tree aliases from this tree's parent and from this
                // tree, so a parent must be set before Build.
                virtualNodeConfig.SectionAlias = _config.Parent.Alias;
                virtualNodeConfig.TreeAlias = _config.Alias;
                _config.VirtualSubTrees.Add(virtualNode.Key, virtualNodeConfig);
            }

            foreach (var contextApp in _contextAppBuilders)
            {
                var builtContextApp = contextApp.Value.Build();

                // Decorate the visibility expression with a section selector
                Predicate<KonstruktCollectionVisibilityContext> oldVisibilityExp = builtContextApp.VisibilityExpression;
                // The switch is evaluated on every call, not at build time, so an unsupported tree
                // alias only throws when visibility is first checked. The source type must match
                // the tree, and a null original predicate counts as visible; for example, on
                // "media" an IContent source is hidden. The aliases are matched as Create lowercases
                // them.
                builtContextApp.VisibilityExpression = (ctx) => _config.Alias switch
                {
                    "content" => ctx.Source is IContent && (oldVisibilityExp?.Invoke(ctx) ?? true),
                    "media" => ctx.Source is IMedia && (oldVisibilityExp?.Invoke(ctx) ?? true),
                    "member" => ctx.Source is IMember && (oldVisibilityExp?.Invoke(ctx) ?? true),
                    "documenttypes" => ctx.Source is IContentType && (oldVisibilityExp?.Invoke(ctx) ?? true),
                    "mediatypes" => ctx.Source is IMediaType && (oldVisibilityExp?.Invoke(ctx) ?? true),
                    "membertypes" => ctx.Source is IMemberType && (oldVisibilityExp?.Invoke(ctx) ?? true),
                    _ => throw new ApplicationException($"Unsupported context app tree `{_config.Alias}`")
                };

                _config.ContextApps.Add(contextApp.Key, builtContextApp);
            }

            // Only collections held directly in Items are indexed for lookup.
            _config.Items.Values.OfType<KonstruktCollectionConfig>().ForEach(itm => _config.Collections.Add(itm.Alias, itm));

            return _config;
        }
    }
}
