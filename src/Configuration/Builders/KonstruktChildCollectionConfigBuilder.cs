/*
 * Builds the configuration for a child collection of one entity type. The static factory derives a
 * lowercase alias from the singular name, creates the collection config with the id and
 * foreign-key expressions, and then constructs the builder, which runs an optional configure
 * callback on itself.
 */
namespace Konstrukt.Configuration.Builders
{
    using System;
    using System.Linq.Expressions;
    using Umbraco.Extensions;

    /// <summary>
    /// Class to build KonstruktCollectionConfig model.
    /// </summary>
    /// <typeparam name="TEntityType">The type of the entity type.</typeparam>
    public class KonstruktChildCollectionConfigBuilder<TEntityType> : KonstruktCollectionConfigBuilder<KonstruktChildCollectionConfigBuilder<TEntityType>, TEntityType>
    {

        #region Properties

        /// <summary>
        /// Gets the builder.
        /// </summary>
        /// <value>
        /// The builder.
        /// </value>
        protected override KonstruktChildCollectionConfigBuilder<TEntityType> Builder => this;
        #endregion


        public static KonstruktChildCollectionConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, LambdaExpression idPropertyExpression, LambdaExpression fkPropertyExpression, string nameSingular, string namePlural, string description, string iconSingular = null, string iconPlural = null, Action<KonstruktChildCollectionConfigBuilder<TEntityType>> configure = null)
        {
            // The alias depends only on nameSingular, made safe by the context's short string
            // helper and then lowercased.
            var alias = nameSingular.ToSafeAlias(context.ShortStringHelper).ToLower();
            var config = new KonstruktCollectionConfig(typeof(TEntityType), idPropertyExpression, fkPropertyExpression, alias, nameSingular, namePlural, description, iconSingular, iconPlural);

            return new KonstruktChildCollectionConfigBuilder<TEntityType>(context, config, configure);
        }

        /// <summary>
        /// The configure callback runs after the base constructor has stored the config, so it can
        /// call other builder methods on this instance; passing null skips it.
        /// </summary>
        private KonstruktChildCollectionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktCollectionConfig config, Action<KonstruktChildCollectionConfigBuilder<TEntityType>> configure = null) : base(context, config)
        {
            //Enable Chainability via the configure action.
            configure?.Invoke(this);
        }
    }
}
