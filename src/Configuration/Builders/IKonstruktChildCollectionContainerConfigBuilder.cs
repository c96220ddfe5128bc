/*
 * Contract for builders that can hold child collections, where each child entity is linked to its
 * parent through an id property and a foreign key property.
 */
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktChildCollectionContainerConfigBuilder<TBuilder>
    {
        /// <summary>
        /// Overloads without a callback return the new child collection builder for further setup.
        /// Overloads that take a callback return TBuilder, so calls on the container can continue.
        /// </summary>
        KonstruktChildCollectionConfigBuilder<TChildEntityType> AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression, Expression<Func<TChildEntityType, object>> fkPropertyExpression, string nameSingular, string namePlural, string description);
        TBuilder AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression, Expression<Func<TChildEntityType, object>> fkPropertyExpression, string nameSingular, string namePlural, string description, Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig);

        /// <summary>
        /// The same pair again, adding separate singular and plural icons.
        /// </summary>
        KonstruktChildCollectionConfigBuilder<TChildEntityType> AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression, Expression<Func<TChildEntityType, object>> fkPropertyExpression, string nameSingular, string namePlural, string description, string iconSingular, string iconPlural);
        TBuilder AddChildCollection<TChildEntityType>(Expression<Func<TChildEntityType, object>> idPropertyExpression, Expression<Func<TChildEntityType, object>> fkPropertyExpression, string nameSingular, string namePlural, string description, string iconSingular, string iconPlural, Action<KonstruktChildCollectionConfigBuilder<TChildEntityType>> collectionConfig);

        /// <summary>
        /// Adds a child collection builder that was created and configured beforehand.
        /// </summary>
        TBuilder AddChildCollection<TChildEntityType>(KonstruktChildCollectionConfigBuilder<TChildEntityType> collectionConfig);
    }
}
