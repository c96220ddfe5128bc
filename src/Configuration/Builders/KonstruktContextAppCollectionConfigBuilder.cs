/*
 * Builds the collection config shown inside a context app. Create works out an alias from the
 * singular name, wraps the entity type, id and foreign key expressions, names, description and
 * icons in a KonstruktCollectionConfig, and then passes it to the private constructor. The
 * constructor runs the optional configure callback once the base builder holds that config.
 */
using System.Linq.Expressions;
using System;
using Umbraco.Cms.Core.Strings;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders {

    public class KonstruktContextAppCollectionConfigBuilder<TEntityType> : KonstruktCollectionConfigBuilder<KonstruktContextAppCollectionConfigBuilder<TEntityType>, TEntityType> {

        /// <summary>
        /// Returns this as the concrete type, so the fluent methods of the shared base class keep
        /// returning this builder type.
        /// </summary>
        protected override KonstruktContextAppCollectionConfigBuilder<TEntityType> Builder => this;

        public static KonstruktContextAppCollectionConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, LambdaExpression idPropertyExpression, LambdaExpression fkPropertyExpression, string nameSingular, string namePlural, string description, string iconSingular = null, string iconPlural = null, Action<KonstruktContextAppCollectionConfigBuilder<TEntityType>> configure = null) {
            // The alias is not supplied by the caller. It is the singular name passed through
            // ToSafeAlias with the context's helper and then lower-cased.
            string alias = nameSingular.ToSafeAlias(context.ShortStringHelper).ToLower();
            KonstruktCollectionConfig underlyingConfig = new KonstruktCollectionConfig(typeof(TEntityType), idPropertyExpression, fkPropertyExpression, alias, nameSingular, namePlural, description, iconSingular, iconPlural);
            return new KonstruktContextAppCollectionConfigBuilder<TEntityType>(context, underlyingConfig, configure);
        }

        private KonstruktContextAppCollectionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktCollectionConfig config, Action<KonstruktContextAppCollectionConfigBuilder<TEntityType>> configure) : base(context, config) {
            // The callback runs inside the constructor, so everything it sets is already applied
            // to the config before Create returns.
            if (configure != null) {
                configure(this);
            }
        }
    }
}
