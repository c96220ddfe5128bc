using System;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders
{
    // <summary>
    // A type used to construct a folder virtual sub-tree hierarchy to assign to a Konstrukt tree
    // </summary>
    public class KonstruktVirtualSubTreeFolderConfigBuilder : KonstruktVirtualSubTreeContainerConfigBuilder<KonstruktVirtualSubTreeFolderConfigBuilder, KonstruktFolderConfig>
    {
        // <inheritdoc/>
        protected override KonstruktVirtualSubTreeFolderConfigBuilder Builder => this;

        /// <summary>
        /// Create a new folder builder instance
        /// </summary>
        public static KonstruktVirtualSubTreeFolderConfigBuilder Create(KonstruktConfigBuilderContext context, string name, string icon = null, Action<KonstruktVirtualSubTreeFolderConfigBuilder> configure = null)
        {
            // The alias is derived from the display name through the Umbraco short string helper
            // and lowercased, so two folders whose names reduce to the same alias will collide
            // wherever aliases are used as keys.
            var config = new KonstruktFolderConfig(
                name.ToSafeAlias(context.ShortStringHelper).ToLower(),
                name,
                icon,
                null);

            // Any configure callback runs inside the constructor, so the returned builder already
            // carries the caller's settings.
            return new KonstruktVirtualSubTreeFolderConfigBuilder(context, config, configure);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KonstruktVirtualSubTreeFolderConfigBuilder"/> class.
        /// </summary>
        private KonstruktVirtualSubTreeFolderConfigBuilder(KonstruktConfigBuilderContext context, KonstruktFolderConfig config, Action<KonstruktVirtualSubTreeFolderConfigBuilder> configure = null)
            : base(context, config)
        {
            // The callback runs after the base constructor, so base state such as the config and
            // context is already set when user code touches the builder.
            if (configure != null)
                configure(this);
        }

        // <summary>
        // Sets the icon color
        // </summary>
        // <param name="color">The color</param>
        // <returns>The current <see cref="KonstruktVirtualSubTreeFolderConfigBuilder"/></returns>
        public KonstruktVirtualSubTreeFolderConfigBuilder SetIconColor(string color)
        {
            // Returns Builder rather than this so the fluent chain stays typed as the concrete
            // builder declared by the generic base.
            _config.IconColor = color;
            return Builder;
        }
    }
}
