using System;
using Umbraco.Extensions;
using System.Linq;
using Konstrukt.Extensions;

namespace Konstrukt.Configuration.Builders
{
    // <summary>
    // A type used to construct a tree with section hierarchy to assign to a Konstrukt section
    // </summary>
    public class KonstruktWithSectionTreeConfigBuilder : KonstruktTreeContainerConfigBuilder<KonstruktWithSectionTreeConfigBuilder, KonstruktTreeConfig>
    {
        // <inheritdoc/>
        protected override KonstruktWithSectionTreeConfigBuilder Builder => this;

        /// <summary>
        /// Create a new tree builder instance
        /// </summary>
        public static KonstruktWithSectionTreeConfigBuilder Create(
            KonstruktConfigBuilderContext context,
            string name,
            string icon = null,
            string groupName = null,
            KonstruktRelativePosition relativePosition = null,
            Action<KonstruktWithSectionTreeConfigBuilder> treeConfig = null)
        {
            // Tree alias, like other aliases, is the lowercased safe alias of the display name.
            var config = new KonstruktTreeConfig(
                name.ToSafeAlias(context.ShortStringHelper).ToLower(),
                name)
            {
                Icon = icon,
                RelativePosition = relativePosition
            };

            // A null or whitespace group name leaves the group unset, meaning the tree is not
            // grouped.
            if (!groupName.IsNullOrWhiteSpace())
            {
                config.GroupName = groupName!;
                config.GroupAlias = groupName!.ToSafeAlias(context.ShortStringHelper).ToLower();
            }

            return new KonstruktWithSectionTreeConfigBuilder(context, config, treeConfig);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KonstruktWithSectionTreeConfigBuilder"/> class.
        /// </summary>
        private KonstruktWithSectionTreeConfigBuilder(KonstruktConfigBuilderContext context, KonstruktTreeConfig config, Action<KonstruktWithSectionTreeConfigBuilder> configure = null)
            : base(context, config)
        {
            if (configure != null)
                configure(this);
        }

        // <summary>
        // Sets the icon color
        // </summary>
        // <param name="color">The color</param>
        // <returns>The current <see cref="KonstruktWithSectionTreeConfigBuilder"/></returns>
        public KonstruktWithSectionTreeConfigBuilder SetIconColor(string color)
        {
            _config.IconColor = color;
            return this;
        }


        // <summary>
        // Sets the alias of the group.
        // </summary>
        // <param name="alias">The alias.</param>
        public virtual KonstruktWithSectionTreeConfigBuilder SetGroupAlias(string alias)
        {
            // An explicit group alias overrides the one derived from the group name, but passes
            // through the same normalisation.
            _config.GroupAlias = alias.ToSafeAlias(_context.ShortStringHelper).ToLower();
            return this;
        }

        // <summary>
        // Adds a group, which adds no segment to the path of the items in it.
        // </summary>
        public KonstruktTreeGroupConfigBuilder AddGroup(string name)
        {
            var builder = KonstruktTreeGroupConfigBuilder.Create(_context, name);
            this.AddGroup(builder);
            return builder;
        }

        public KonstruktWithSectionTreeConfigBuilder AddGroup(string name, Action<KonstruktTreeGroupConfigBuilder> groupConfig) =>
            AddGroup(KonstruktTreeGroupConfigBuilder.Create(_context, name, groupConfig));

        public KonstruktWithSectionTreeConfigBuilder AddGroup(KonstruktTreeGroupConfigBuilder groupConfig)
        {
            // Groups share the alias-keyed store and ordinal sequence of the tree's collections
            // and folders.
            _childrenBuilders.Add(groupConfig.Alias, groupConfig.SetParent(_config).SetOrdinal(_childrenBuilders.Count + 1));
            return this;
        }

        // <summary>
        // Builds this instance.
        // </summary>
        public override KonstruktTreeConfig Build()
        {
            // Groups are gathered only after the base build has produced the children.
            base.Build();

            // Populate selector dictionaries
            _config.Children.Values.OfType<KonstruktTreeGroupConfig>().ForEach(x => _config.Groups.Add(x.Alias, x));

            return _config;
        }
    }
}
