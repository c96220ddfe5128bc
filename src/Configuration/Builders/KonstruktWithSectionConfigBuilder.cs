/*
 * Builds the config for a section that attaches extra trees. Create normalises the alias and runs
 * the configure callback, and the WithTree overloads queue tree builders by alias with rising
 * ordinals. Build then runs the base build, builds each queued tree into the config and fills
 * selector lookups from the collections. Trees are only built inside Build, so changes made to a
 * returned tree builder after WithTree still take effect.
 */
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
            // Lower-casing after ToSafeAlias makes names that differ only in case give the same
            // section alias.
            alias = alias.ToSafeAlias(context.ShortStringHelper).ToLower();
            var resultConfig = new KonstruktWithSectionConfig(alias);
            return new KonstruktWithSectionConfigBuilder(context, resultConfig, configure);
        }

        // <summary>
        // Initializes a new instance of the <see cref="KonstruktWithSectionConfigBuilder"/> class.
        // </summary>
        private KonstruktWithSectionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktWithSectionConfig config, Action<KonstruktWithSectionConfigBuilder> configure = null)
            : base(context, config)
        {
            // The dictionary has to exist before configure runs, because the callback may call
            // WithTree.
            _withTreeBuilders = new KonstruktDictionary<string, KonstruktWithTreeConfigBuilder>();
            if (configure != null)
                configure(this);
        }

        /// <summary>
        /// Returns the tree builder rather than this section builder, so the caller can keep
        /// configuring the tree.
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
            // Ordinals start at 1 and follow insertion order, so the second tree added gets 2.
            // SetParent links the tree to this section's config, which the tree's Build later
            // reads as Parent.Alias.
            _withTreeBuilders.Add(withTreeConfig.Alias, withTreeConfig.SetParent(_config).SetOrdinal(_withTreeBuilders.Count + 1));

            return this;
        }

        // <summary>
        // Builds this instance.
        // </summary>
        public override KonstruktWithSectionConfig Build()
        {
            // Only the side effects of the base build are used here; this method returns _config
            // itself.
            base.Build();

            // Trees are built in insertion order and stored under the alias each built config
            // carries.
            _withTreeBuilders.Values.Select(x => x.Build()).ForEach(b => _config.WithTrees.Add(b.Alias, b));

            PopulateSelectors(_config.Collections);

            return _config;
        }
    }
}
