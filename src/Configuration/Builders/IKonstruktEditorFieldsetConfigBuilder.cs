/*
 * Contract for configuring a fieldset in an entity editor: a visibility predicate over a fieldset
 * visibility context, and fields added by property expression.
 */
using Konstrukt.Configuration.Editors;
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktEditorFieldsetConfigBuilder<TEntityType>
    {
        KonstruktEditorFieldsetConfigBuilder<TEntityType> SetVisibility(Predicate<KonstruktEditorFieldsetVisibilityContext> visibilityExpression);
        /// <summary>
        /// The expression-only overload returns a chainable field builder; the callback and
        /// prebuilt overloads return the fieldset builder.
        /// </summary>
        KonstruktChainableEditorFieldConfigBuilder<TEntityType, TValueType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression);
        KonstruktEditorFieldsetConfigBuilder<TEntityType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression, Action<KonstruktEditorFieldConfigBuilder<TEntityType, TValueType>> fieldConfig);
        KonstruktEditorFieldsetConfigBuilder<TEntityType> AddField<TValueType>(KonstruktEditorFieldConfigBuilder<TEntityType, TValueType> fieldConfig);
    }
}
