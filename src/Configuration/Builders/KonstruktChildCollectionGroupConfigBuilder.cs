namespace Konstrukt.Configuration.Builders
{
    using System;
    using System.Linq.Expressions;
    using Umbraco.Extensions;

    /// <summary>
    /// Class to build KonstruktChildGroupConfig model.
    /// </summary>
    public class KonstruktChildCollectionGroupConfigBuilder : KonstruktParentItemConfigBuilder<KonstruktChildCollectionGroupConfigBuilder, KonstruktChildCollectionGroupConfig>, IKonstruktChildCollectionContainerConfigBuilder<KonstruktChildCollectionGroupConfigBuilder>
    {

        #region Properties

        /// <summary>
        /// Gets the builder.
        /// </summary>
        /// <value>
        /// The builder.
        /// </value>
        protected override KonstruktChildCollectionGroupConfigBuilder Builder => this;
        #endregion

        /// <summary>
        /// The group's alias is derived the same way as a child collection's: a safe alias of the
        /// name, then lower-cased, so a null name throws before the group is created.
        /// </summary>
        public static KonstruktChildCollectionGroupConfigBuilder Create(KonstruktConfigBuilderContext context, string name,
                 string icon = null, Action<KonstruktChildCollectionGroupConfigBuilder> configure = null)
        {
            // The display name is kept as given while the alias is the normalised form, so only
            // the alias needs to be unique among siblings.
            var groupChildrenConfig = new KonstruktChildCollectionGroupConfig( name.ToSafeAlias(context.ShortStringHelper).ToLower(), name, icon);

            // Any configure action runs during construction, so child collections added inside it
            // are registered before this builder is returned.
            return new KonstruktChildCollectionGroupConfigBuilder(context, groupChildrenConfig, configure);
        }

        /// <summary>
        /// Public, unlike the child collection constructor, so a group can be built from a
        /// ready-made config; configure may be null.
        /// </summary>
        public KonstruktChildCollectionGroupConfigBuilder(KonstruktConfigBuilderContext context, KonstruktChildCollectionGroupConfig config, Action<KonstruktChildCollectionGroupConfigBuilder> configure = null) : base(context, config)
        {
            //Enable Chainability via the configure action.
            configure?.Invoke(this);
        }

        /// <summary>
        /// Adds the child collection.
        /// </summary>
        /// <typeparam name="TChildEntityType">The type of the child entity type.</typeparam>
        /// <param name="idPropertyExpression">The id property expression.</param>
        /// <param name="fkPropertyExpression">The fk property expression.</param>
        /// <param name="nameSingular">The name singular.</param>
        /// <param name="namePlural">The name plural.</param>
        /// <param name="description">The description.</param>
        /// <returns></returns>
        public virtual KonstruktChildCollectionConfigBuilder<TChildEntityType> AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression,
                 Expression<Func<TChildEntityType, object>> fkPropertyExpression,
                 string nameSingular, string namePlural, string description)
        {
            // Overload without a configure action returns the child builder itself, so the caller
            // keeps configuring the child; the other overloads return the group instead.
            var childConfig = KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(_context, idPropertyExpression, fkPropertyExpression, nameSingular, namePlural, description);

            // Registration happens before the builder is returned, so the ordinal is fixed now
            // from the current child count, not when configuration finishes.
            AddChildCollection(childConfig);

            return childConfig;
        }

        /// <summary>
        /// Adds the child collection.
        /// </summary>
        /// <typeparam name="TChildEntityType">The type of the child entity type.</typeparam>
        /// <param name="idPropertyExpression">The id property expression.</param>
        /// <param name="fkPropertyExpression">The fk property expression.</param>
        /// <param name="nameSingular">The name singular.</param>
        /// <param name="namePlural">The name plural.</param>
        /// <param name="description">The description.</param>
        /// <param name="collectionConfig">The collection config.</param>
        /// <returns></returns>
        public virtual KonstruktChildCollectionGroupConfigBuilder AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression,
                 Expression<Func<TChildEntityType, object>> fkPropertyExpression,
                 string nameSingular, string namePlural, string description, Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig)
        {
            // Here the configure action has already run inside Create before registration, and the
            // group builder is returned so more children can be chained onto the group.
            return AddChildCollection(KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(_context, idPropertyExpression, fkPropertyExpression, nameSingular, namePlural, description, configure: collectionConfig));
          }

        /// <summary>
        /// Adds the child collection.
        /// </summary>
        /// <typeparam name="TChildEntityType">The type of the child entity type.</typeparam>
        /// <param name="idPropertyExpression">The id property expression.</param>
        /// <param name="fkPropertyExpression">The fk property expression.</param>
        /// <param name="nameSingular">The name singular.</param>
        /// <param name="namePlural">The name plural.</param>
        /// <param name="description">The description.</param>
        /// <param name="iconSingular">The icon singular.</param>
        /// <param name="iconPlural">The icon plural.</param>
        /// <returns></returns>
        public virtual KonstruktChildCollectionConfigBuilder<TChildEntityType> AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression,
           Expression<Func<TChildEntityType, object>> fkPropertyExpression,
           string nameSingular, string namePlural, string description, string iconSingular, string iconPlural)
        {
            // Same as the shorter overload but with explicit icons; the child builder is returned
            // for further chaining.
            var childConfig = KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(_context, idPropertyExpression, fkPropertyExpression, nameSingular, namePlural, description, iconSingular, iconPlural);

            AddChildCollection(childConfig);

            return childConfig;

        }

        /// <summary>
        /// Adds the child collection.
        /// </summary>
        /// <typeparam name="TChildEntityType">The type of the child entity type.</typeparam>
        /// <param name="idPropertyExpression">The id property expression.</param>
        /// <param name="fkPropertyExpression">The fk property expression.</param>
        /// <param name="nameSingular">The name singular.</param>
        /// <param name="namePlural">The name plural.</param>
        /// <param name="description">The description.</param>
        /// <param name="iconSingular">The icon singular.</param>
        /// <param name="iconPlural">The icon plural.</param>
        /// <param name="collectionConfig">The collection config.</param>
        /// <returns></returns>
        public virtual KonstruktChildCollectionGroupConfigBuilder AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression,
           Expression<Func<TChildEntityType, object>> fkPropertyExpression,
           string nameSingular, string namePlural, string description, string iconSingular, string iconPlural, Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig)
        {
            // The configure action runs before the child is added, so anything it sets on the
            // child is in place when it is registered.
            return AddChildCollection(KonstruktChildCollectionConfigBuilder<TChildEntityType>.Create(_context, idPropertyExpression, fkPropertyExpression, nameSingular, namePlural, description, iconSingular, iconPlural, collectionConfig));
        }

        /// <summary>
        /// Every AddChildCollection overload ends here, so this is the single place where parent
        /// and ordinal are assigned.
        /// </summary>
        public virtual KonstruktChildCollectionGroupConfigBuilder AddChildCollection<TChildEntityType>(KonstruktChildCollectionConfigBuilder<TChildEntityType> collectionConfig)
        {
            // Keyed by alias, so adding a second child with the same alias makes the dictionary
            // add fail; the ordinal is one-based in insertion order, for example the third child
            // added gets 3.
            _childrenBuilders.Add(collectionConfig.Alias, collectionConfig.SetParent(_config).SetOrdinal((_childrenBuilders.Count + 1)));
            // Returns the group builder, not the child, so further children can be chained onto
            // the same group.
            return this.Builder;
        }


    }

}
