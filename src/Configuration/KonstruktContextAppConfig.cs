using Konstrukt.Collections;
using Konstrukt.Configuration.Builders;
using Konstrukt.Configuration.ContextApps;
using Konstrukt.Models;
using System;
using System.ComponentModel.DataAnnotations;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents a Konstrukt context app
    /// </summary>
    public class KonstruktContextAppConfig : KonstruktParentItemConfig, IKonstruktCollectionSourceConfig
    {
        /// <summary>
        /// Returns <see cref="Models.KonstruktCollectionSourceType.ContextApp"/>
        /// </summary>
        public KonstruktCollectionSourceType CollectionSourceType => KonstruktCollectionSourceType.ContextApp;
        /// <summary>
        /// The name of the context app
        /// </summary>
        [Required]
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the position of the context app in relation to others
        /// </summary>
        /// <remarks>
        /// Set to <see cref="KonstruktRelativePositionType.Null"/> (default) to position first, <see cref="KonstruktRelativePositionType.Before"/> to position before or <see cref="KonstruktRelativePositionType.After"/> to position after
        /// </remarks>
        public KonstruktRelativePosition RelativePosition { get; internal set; }
        /// <summary>
        /// Gets the icon of the context app
        /// </summary>
        [Required]
        public string Icon { get; internal set; }
        /// <summary>
        /// Gets the icon color of the context app
        /// </summary>
        public string IconColor { get; internal set; }
        /// <summary>
        /// Gets the visibility expression of the Konstrukt context app
        /// </summary>
        public Predicate<KonstruktCollectionVisibilityContext> VisibilityExpression { get; internal set; }
        /// <summary>
        /// Gets the collections
        /// </summary>
        public KonstruktDictionary<string, KonstruktCollectionConfig> Collections { get; internal set; }

        /// <summary>
        /// The path is always -1
        /// </summary>
        public override string Path => "-1";

        internal KonstruktContextAppConfig(
            string alias,
            string name,
            string icon = null,
            string iconColor = null) : base(alias)
        {
            this.Name = name;
            // A null icon falls back to "icon-app", which keeps the [Required] Icon filled.
            this.Icon = icon ?? "icon-app";
            // The icon color stays null when it is not given. It has no default.
            this.IconColor = iconColor;

            // VisibilityExpression is not set here and stays null. Callers must handle a missing
            // predicate, unlike on collections.
            this.Collections = new KonstruktDictionary<string, KonstruktCollectionConfig>();
        }
    }
}
