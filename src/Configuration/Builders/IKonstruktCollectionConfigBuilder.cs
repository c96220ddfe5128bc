/*
 * Fluent contract for configuring one collection of entities. It covers naming, storage,
 * searchable, filterable and encrypted properties, deleted and date properties, permissions, data
 * views, actions, cards, the list view and the editor.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders.DataViews;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.Collections;
using Konstrukt.Configuration.MenuItems;
using Konstrukt.Persistence;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders
{
    /// <summary>
    /// TBuilder is constrained to the concrete builder type, so every setter returns that type and
    /// calls chain without casts.
    /// </summary>
    public interface IKonstruktCollectionConfigBuilder<TBuilder, TEntityType> where TBuilder : KonstruktCollectionConfigBuilder<TBuilder, TEntityType>
    {
        TBuilder SetIconColor(string color);
        /// <summary>
        /// An entity's name comes either from a string property expression or from a format
        /// function over the whole entity.
        /// </summary>
        TBuilder SetNameProperty(Expression<Func<TEntityType, string>> namePropertyExpression);
        TBuilder SetNameFormat(Func<TEntityType, string> format);
        TBuilder SetConnectionString(string connectionStringName);
        /// <summary>
        /// The generic overload checks IKonstruktRepository at compile time; the Type overload has
        /// no such check.
        /// </summary>
        TBuilder SetRepositoryType<TRepositoryType>() where TRepositoryType : IKonstruktRepository;
        TBuilder SetRepositoryType(Type repositoryType);
        TBuilder SetDeletedProperty(Expression<Func<TEntityType, bool>> deletedPropertyExpression);
        TBuilder SetDeletedProperty(Expression<Func<TEntityType, int>> deletedPropertyExpression);
        /// <summary>
        /// The expression returns object, so a value-type property such as an int is wrapped in a
        /// Convert node in the expression tree.
        /// </summary>
        TBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression);
        TBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression, SortDirection sortDirection);
        TBuilder AddSearchableProperty(Expression<Func<TEntityType, string>> searchablePropertyExpression);
        /// <summary>
        /// Without a callback this returns a chainable filter builder that carries TBuilder, so the
        /// chain can return to the collection; with a callback it returns TBuilder directly.
        /// </summary>
        KonstruktChainablePropertyFilterConfigBuilder<TBuilder, TEntityType, TValueType> AddFilterableProperty<TValueType>(Expression<Func<TEntityType, TValueType>> filterPropertyExpression);
        TBuilder AddFilterableProperty<TValueType>(Expression<Func<TEntityType, TValueType>> filterPropertyExpression, Action<KonstruktPropertyFilterConfigBuilder<TEntityType, TValueType>> fieldConfig);
        TBuilder AddEncryptedProperty(Expression<Func<TEntityType, string>> encryptedPropertyExpression);
        TBuilder SetDateCreatedProperty(Expression<Func<TEntityType, object>> dateCreatedPropertyExpression);
        TBuilder SetDateModifiedProperty(Expression<Func<TEntityType, object>> dateModifiedPropertyExpression);
        TBuilder SetFilter(Expression<Func<TEntityType, bool>> whereClause);
        /// <summary>
        /// Each permission has a plain form and a form taking a predicate over
        /// KonstruktCollectionPermissionContext, so disabling can depend on that context when the
        /// predicate is evaluated.
        /// </summary>
        TBuilder MakeReadOnly();
        TBuilder MakeReadOnly(Predicate<KonstruktCollectionPermissionContext> disableExpression);
        TBuilder DisableCreate();
        TBuilder DisableCreate(Predicate<KonstruktCollectionPermissionContext> disableExpression);
        TBuilder DisableUpdate();
        TBuilder DisableUpdate(Predicate<KonstruktCollectionPermissionContext> disableExpression);
        TBuilder DisableDelete();
        TBuilder DisableDelete(Predicate<KonstruktCollectionPermissionContext> disableExpression);
        /// <summary>
        /// Data views are given directly, optionally under a group name, or supplied by a data
        /// views builder passed by generic argument, Type or instance.
        /// </summary>
        TBuilder AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause);
        TBuilder AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause);
        TBuilder SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType>;
        TBuilder SetDataViewsBuilder(Type dataViewsBuilderType);
        TBuilder SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder);
        /// <summary>
        /// Actions, cards, the list view and the editor follow the same pattern. With no callback
        /// you get a child builder; with a callback or a finished builder you get TBuilder back.
        /// </summary>
        KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction<TAction>() where TAction : IKonstruktAction;
        KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction(Type actionType);
        KonstruktChainableActionConfigBuilder<TBuilder, TEntityType> AddAction(IKonstruktAction action);
        TBuilder AddAction<TAction>(Action<KonstruktActionConfigBuilder> actionConfig) where TAction : IKonstruktAction;
        TBuilder AddAction(Type actionType, Action<KonstruktActionConfigBuilder> actionConfig);
        TBuilder AddAction(IKonstruktAction action, Action<KonstruktActionConfigBuilder> actionConfig);
        KonstruktChainableCardConfigBuilder<TBuilder, TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause);
        TBuilder AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig);
        KonstruktChainableCardConfigBuilder<TBuilder, TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause);
        TBuilder AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig);
        TBuilder AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig);
        /// <summary>
        /// The generic form requires KonstruktCard; the Type overload leaves this unchecked at
        /// compile time.
        /// </summary>
        TBuilder AddCard<TCardType>() where TCardType : KonstruktCard;
        TBuilder AddCard(Type cardType);
        /// <summary>
        /// These four members are obsolete with the error flag set, so any call to them fails to
        /// compile.
        /// </summary>
        [Obsolete("Use AddAction instead", true)]
        TBuilder AddContainerMenuItem<TMenuItem>() where TMenuItem : KonstruktMenuItem, new();
        [Obsolete("Use AddAction instead", true)]
        TBuilder AddContainerMenuItem(KonstruktMenuItem menuItem);
        [Obsolete("Use AddAction instead", true)]
        TBuilder AddEntityMenuItem<TMenuItem>() where TMenuItem : KonstruktMenuItem, new();
        [Obsolete("Use AddAction instead", true)]
        TBuilder AddEntityMenuItem(KonstruktMenuItem menuItem);
        KonstruktListViewConfigBuilder<TEntityType> ListView();
        TBuilder ListView(Action<KonstruktListViewConfigBuilder<TEntityType>> listViewConfig);
        TBuilder ListView(KonstruktListViewConfigBuilder<TEntityType> listViewConfig);
        KonstruktEditorConfigBuilder<TEntityType> Editor();
        TBuilder Editor(Action<KonstruktEditorConfigBuilder<TEntityType>> editorConfig);
        TBuilder Editor(KonstruktEditorConfigBuilder<TEntityType> editorConfig);
    }
}
