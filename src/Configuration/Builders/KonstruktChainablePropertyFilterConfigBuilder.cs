namespace Konstrukt.Configuration.Builders
{
    using System;
    using System.Linq.Expressions;
    using Konstrukt.Configuration.Actions;
    using Konstrukt.Configuration.Builders.DataViews;
    using Konstrukt.Configuration.Cards;
    using Konstrukt.Configuration.Collections;
    using Konstrukt.Configuration.MenuItems;
    using Konstrukt.Persistence;

    /// <summary>
    /// Class to build CollectionKonstruktPropertyFilter model.
    /// </summary>
    /// <typeparam name="TEntityType">The type of the entity type.</typeparam>
    /// <typeparam name="TValueType">The type of the value type.</typeparam>
    public class KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TValueType> : KonstruktPropertyFilterConfigBuilder<KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TValueType>, TEntityType, TValueType>, IKonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType>
        where TCollectionBuilder : KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType>
    {
        /// <summary>
        /// Held as the base collection builder type, but its methods return TCollectionBuilder, so
        /// chained calls made on this filter builder hand back the concrete parent collection
        /// builder and keep its own methods in reach.
        /// </summary>
        private readonly KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType> _parentBuilder;

        /// <summary>
        /// Gets the builder.
        /// </summary>
        /// <value>
        /// The builder.
        /// </value>
        protected override KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TValueType> Builder => this;

        /// <summary>
        /// Builds a filter config from the property expression and ties it to the parent
        /// collection, so that after setting filter options the caller can continue with any
        /// collection method without closing the filter first.
        /// </summary>
        internal static KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TValueType> Create(KonstruktConfigBuilderContext context, Expression<Func<TEntityType, TValueType>> propertyExpression, KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType> parentBuilder)
        {
            // The filter's identity is the property expression; a second call with the same
            // expression makes a separate config, and whether that duplicates or replaces an entry
            // is decided by the parent, not here.
            var config = new KonstruktPropertyFilterConfig(propertyExpression);

            // Unlike the list view field builder, the constructor here is public, so a builder may
            // also be made directly with an existing config; in that case the caller must supply a
            // non-null parent for the chained methods to work.
            return new KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TValueType>(context, config, parentBuilder);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KonstruktPropertyFilterConfigBuilder{TBuilder,TEntityType,TValueType}" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="config">The config.</param>
        /// <param name="parentBuilder">The parent builder.</param>
        public KonstruktChainablePropertyFilterConfigBuilder(KonstruktConfigBuilderContext context, KonstruktPropertyFilterConfig config, KonstruktCollectionConfigBuilder<TCollectionBuilder, TEntityType> parentBuilder)
            : base(context, config) => _parentBuilder = parentBuilder;

        #region Parent Builder Methods

        /// <summary>
        /// Sets the color of the icon.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public TCollectionBuilder SetIconColor(string color) => _parentBuilder.SetIconColor(color);

        /// <summary>
        /// Sets the name property using lambda syntax.
        /// </summary>
        /// <param name="namePropertyExpression">The name property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder SetNameProperty(Expression<Func<TEntityType, string>> namePropertyExpression) => _parentBuilder.SetNameProperty(namePropertyExpression);

        /// <summary>
        /// Sets the name format.
        /// </summary>
        /// <param name="format">A function that takes the current entity and returns the name format</param>
        /// <returns></returns>
        public TCollectionBuilder SetNameFormat(Func<TEntityType, string> format) => _parentBuilder.SetNameFormat(format);

        /// <summary>
        /// Sets the connection string to use.
        /// </summary>
        /// <param name="connectionStringName">The connection string name.</param>
        /// <returns></returns>
        public TCollectionBuilder SetConnectionString(string connectionStringName) => _parentBuilder.SetConnectionString(connectionStringName);

        /// <summary>
        /// Sets the type of the repository.
        /// </summary>
        /// <typeparam name="TRepositoryType">The type of the repository type.</typeparam>
        /// <returns></returns>
        public TCollectionBuilder SetRepositoryType<TRepositoryType>() where TRepositoryType : IKonstruktRepository => _parentBuilder.SetRepositoryType<TRepositoryType>();

        /// <summary>
        /// Sets the type of the repository.
        /// </summary>
        /// <param name="repositoryType">Type of the repository.</param>
        /// <returns></returns>
        public TCollectionBuilder SetRepositoryType(Type repositoryType) => _parentBuilder.SetRepositoryType(repositoryType);

        /// <summary>
        /// Sets the deleted property using lambda syntax.
        /// </summary>
        /// <param name="deletedPropertyExpression">The deleted property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder SetDeletedProperty(Expression<Func<TEntityType, bool>> deletedPropertyExpression) => _parentBuilder.SetDeletedProperty(deletedPropertyExpression);

        /// <summary>
        /// Sets the deleted property using lambda syntax.
        /// </summary>
        /// <param name="deletedPropertyExpression">The deleted property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder SetDeletedProperty(Expression<Func<TEntityType, int>> deletedPropertyExpression) => _parentBuilder.SetDeletedProperty(deletedPropertyExpression);

        /// <summary>
        /// Sets the sort property using lambda syntax.
        /// </summary>
        /// <param name="sortPropertyExpression">The sort property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression) => _parentBuilder.SetSortProperty(sortPropertyExpression);

        /// <summary>
        /// Sets the sort property using lambda syntax.
        /// </summary>
        /// <param name="sortPropertyExpression">The sort property expression.</param>
        /// <param name="sortDirection">The short direction.</param>
        /// <returns></returns>
        public TCollectionBuilder SetSortProperty(Expression<Func<TEntityType, object>> sortPropertyExpression, SortDirection sortDirection) => _parentBuilder.SetSortProperty(sortPropertyExpression, sortDirection);

        /// <summary>
        /// Adds a searchable property using lambda syntax.
        /// </summary>
        /// <param name="searchablePropertyExpression">The searchable property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder AddSearchableProperty(Expression<Func<TEntityType, string>> searchablePropertyExpression) => _parentBuilder.AddSearchableProperty(searchablePropertyExpression);

        /// <summary>
        /// Adds a encrypted property using lambda syntax.
        /// </summary>
        /// <param name="encryptedPropertyExpression">The encrypted property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder AddEncryptedProperty(Expression<Func<TEntityType, string>> encryptedPropertyExpression) => _parentBuilder.AddEncryptedProperty(encryptedPropertyExpression);

        /// <summary>
        /// Sets the date created property using lambda syntax.
        /// </summary>
        /// <param name="dateCreatedPropertyExpression">The date created property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder SetDateCreatedProperty(Expression<Func<TEntityType, object>> dateCreatedPropertyExpression) => _parentBuilder.SetDateCreatedProperty(dateCreatedPropertyExpression);

        /// <summary>
        /// Sets the date modified property using lambda syntax.
        /// </summary>
        /// <param name="dateModifiedPropertyExpression">The date modified property expression.</param>
        /// <returns></returns>
        public TCollectionBuilder SetDateModifiedProperty(Expression<Func<TEntityType, object>> dateModifiedPropertyExpression) => _parentBuilder.SetDateModifiedProperty(dateModifiedPropertyExpression);

        /// <summary>
        /// Adds a property filter.
        /// </summary>
        /// <typeparam name="TFilterValueType"></typeparam>
        /// <param name="filterPropertyExpression">The filter property expression.</param>
        /// <returns></returns>
        public KonstruktChainablePropertyFilterConfigBuilder<TCollectionBuilder, TEntityType, TFilterValueType> AddFilterableProperty<TFilterValueType>(Expression<Func<TEntityType, TFilterValueType>> filterPropertyExpression) => _parentBuilder.AddFilterableProperty<TFilterValueType>(filterPropertyExpression);

        /// <summary>
        /// Adds a property filter.
        /// </summary>
        /// <typeparam name="TFilterValueType"></typeparam>
        /// <param name="filterPropertyExpression">The filter property expression.</param>
        /// <param name="fieldConfig">The field config.</param>
        /// <returns></returns>
        public TCollectionBuilder AddFilterableProperty<TFilterValueType>(Expression<Func<TEntityType, TFilterValueType>> filterPropertyExpression, Action<KonstruktPropertyFilterConfigBuilder<TEntityType, TFilterValueType>> fieldConfig) => _parentBuilder.AddFilterableProperty<TFilterValueType>(filterPropertyExpression, fieldConfig);

        /// <summary>
        /// Sets the query filter.
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        public TCollectionBuilder SetFilter(Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.SetFilter(whereClause);

        /// <summary>
        /// Disables create, update and delete.
        /// </summary>
        /// <returns></returns>
        public TCollectionBuilder MakeReadOnly() => _parentBuilder.MakeReadOnly();

        /// <summary>
        /// Makes the collection read only.
        /// </summary>
        /// <param name="readOnlyExp">The read only exp.</param>
        /// <returns></returns>
        public TCollectionBuilder MakeReadOnly(Predicate<KonstruktCollectionPermissionContext> readOnlyExp) => _parentBuilder.MakeReadOnly(readOnlyExp);

        /// <summary>
        /// Disables the create.
        /// </summary>
        /// <returns></returns>
        public TCollectionBuilder DisableCreate() => _parentBuilder.DisableCreate();

        /// <summary>
        /// Disables the create.
        /// </summary>
        /// <param name="disableExp">The disable exp.</param>
        /// <returns></returns>
        public TCollectionBuilder DisableCreate(Predicate<KonstruktCollectionPermissionContext> disableExp) => _parentBuilder.DisableCreate(disableExp);

        /// <summary>
        /// Disables the update.
        /// </summary>
        /// <returns></returns>
        public TCollectionBuilder DisableUpdate() => _parentBuilder.DisableUpdate();

        /// <summary>
        /// Disables the update.
        /// </summary>
        /// <param name="disableExp">The disable exp.</param>
        /// <returns></returns>
        public TCollectionBuilder DisableUpdate(Predicate<KonstruktCollectionPermissionContext> disableExp) => _parentBuilder.DisableUpdate(disableExp);

        /// <summary>
        /// Disables the delete.
        /// </summary>
        /// <returns></returns>
        public TCollectionBuilder DisableDelete() => _parentBuilder.DisableDelete();

        /// <summary>
        /// Disables the delete.
        /// </summary>
        /// <param name="disableExp">The disable exp.</param>
        /// <returns></returns>
        public TCollectionBuilder DisableDelete(Predicate<KonstruktCollectionPermissionContext> disableExp) => _parentBuilder.DisableDelete(disableExp);

        #endregion

        #region Data Views

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        public TCollectionBuilder AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddDataView(name, whereClause);

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        public TCollectionBuilder AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddDataView(groupName, name, whereClause);

        /// <summary>
        /// Sets the data views container.
        /// </summary>
        /// <typeparam name="TDataViewsBuilderType">The type of the data views builder type.</typeparam>
        /// <returns></returns>
        public TCollectionBuilder SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType> => _parentBuilder.SetDataViewsBuilder<TDataViewsBuilderType>();

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <param name="dataViewsBuilderType">Type of the data views builder type.</param>
        /// <returns></returns>
        public TCollectionBuilder SetDataViewsBuilder(Type dataViewsBuilderType) => _parentBuilder.SetDataViewsBuilder(dataViewsBuilderType);

        /// <summary>
        /// Sets the data views container.
        /// </summary>
        /// <param name="dataViewsBuilder">The data views builder.</param>
        /// <returns></returns>
        public TCollectionBuilder SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder) => _parentBuilder.SetDataViewsBuilder(dataViewsBuilder);

        #endregion

        #region Actions

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <typeparam name="TAction">The type of the a action.</typeparam>
        /// <param name="actionConfig">The action configuration.</param>
        /// <returns></returns>
        public new TCollectionBuilder AddAction<TAction>(Action<KonstruktActionConfigBuilder> actionConfig) where TAction : IKonstruktAction => _parentBuilder.AddAction<TAction>(actionConfig);

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="actionConfig">The action configuration.</param>
        /// <returns></returns>
        public new TCollectionBuilder AddAction(Type actionType, Action<KonstruktActionConfigBuilder> actionConfig) => _parentBuilder.AddAction(actionType, actionConfig);

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="actionConfig">The action configuration.</param>
        /// <returns></returns>
        public TCollectionBuilder AddAction(IKonstruktAction action, Action<KonstruktActionConfigBuilder> actionConfig) => _parentBuilder.AddAction(action, actionConfig);

        /// <summary>
        /// Adds the bulk action.
        /// </summary>
        /// <typeparam name="TAction">The type of the action.</typeparam>
        /// <returns></returns>
        /// <exception cref="KonstruktException"></exception>
        public new KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> AddAction<TAction>() where TAction : IKonstruktAction => _parentBuilder.AddAction<TAction>();

        /// <summary>
        /// Adds the bulk action.
        /// </summary>
        /// <param name="actionType">Type of the bulk action.</param>
        /// <returns></returns>
        /// <exception cref="KonstruktException"></exception>
        public new KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> AddAction(Type actionType) => _parentBuilder.AddAction(actionType);

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public new KonstruktChainableActionConfigBuilder<TCollectionBuilder, TEntityType> AddAction(IKonstruktAction action) => _parentBuilder.AddAction(action);

        #endregion

        #region Cards

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        public new KonstruktChainableCardConfigBuilder<TCollectionBuilder, TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddCard(name, whereClause);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="cardConfig">The card config.</param>
        /// <returns></returns>
        public TCollectionBuilder AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => _parentBuilder.AddCard(name, whereClause, cardConfig);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        public new KonstruktChainableCardConfigBuilder<TCollectionBuilder, TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause) => _parentBuilder.AddCard(name, icon, whereClause);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="cardConfig">The card config.</param>
        /// <returns></returns>
        public TCollectionBuilder AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => _parentBuilder.AddCard(name, icon, whereClause, cardConfig);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="cardConfig">The card config.</param>
        /// <returns></returns>
        public TCollectionBuilder AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig) => _parentBuilder.AddCard(cardConfig);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <typeparam name="TCardType">The type of the card type.</typeparam>
        /// <returns></returns>
        public TCollectionBuilder AddCard<TCardType>() where TCardType : KonstruktCard => _parentBuilder.AddCard<TCardType>();

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="cardType">Type of the card.</param>
        /// <returns></returns>
        public TCollectionBuilder AddCard(Type cardType) => _parentBuilder.AddCard(cardType);

        #endregion

        #region Obsolete Methods


        /// <summary>
        /// Adds the container menu item.
        /// </summary>
        /// <typeparam name="TMenuItem">The type of the menu item.</typeparam>
        /// <returns></returns>
        /// <exception cref="KonstruktException"></exception>
        [Obsolete("Use AddAction instead", true)]
        public TCollectionBuilder AddContainerMenuItem<TMenuItem>() where TMenuItem : KonstruktMenuItem, new() => _parentBuilder.AddContainerMenuItem<TMenuItem>();

        /// <summary>
        /// Adds the container menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <returns></returns>
        /// <exception cref="KonstruktException"></exception>
        [Obsolete("Use AddAction instead", true)]
        public TCollectionBuilder AddContainerMenuItem(KonstruktMenuItem menuItem) => _parentBuilder.AddContainerMenuItem(menuItem);

        /// <summary>
        /// Adds the entity menu item.
        /// </summary>
        /// <typeparam name="TMenuItem">The type of the menu item.</typeparam>
        /// <returns></returns>
        /// <exception cref="KonstruktException"></exception>
        [Obsolete("Use AddAction instead", true)]
        public TCollectionBuilder AddEntityMenuItem<TMenuItem>() where TMenuItem : KonstruktMenuItem, new() => _parentBuilder.AddEntityMenuItem<TMenuItem>();

        /// <summary>
        /// Adds the entity menu item.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <returns></returns>
        /// <exception cref="KonstruktException"></exception>
        [Obsolete("Use AddAction instead", true)]
        public TCollectionBuilder AddEntityMenuItem(KonstruktMenuItem menuItem) => _parentBuilder.AddEntityMenuItem(menuItem);

        #endregion

        #region List Views

        /// <summary>
        /// Lists the view.
        /// </summary>
        /// <returns></returns>
        public new KonstruktListViewConfigBuilder<TEntityType> ListView() => _parentBuilder.ListView();

        /// <summary>
        /// Lists the view.
        /// </summary>
        /// <param name="listViewConfig">The list view configuration.</param>
        /// <returns></returns>
        public TCollectionBuilder ListView(Action<KonstruktListViewConfigBuilder<TEntityType>> listViewConfig) => _parentBuilder.ListView(listViewConfig);

        /// <summary>
        /// Lists the view.
        /// </summary>
        /// <param name="listViewConfig">The list view config.</param>
        /// <returns></returns>
        public TCollectionBuilder ListView(KonstruktListViewConfigBuilder<TEntityType> listViewConfig) => _parentBuilder.ListView(listViewConfig);
        #endregion

        #region Editor

        /// <summary>
        /// Editors the specified editor config.
        /// </summary>
        /// <returns></returns>
        public new KonstruktEditorConfigBuilder<TEntityType> Editor() => _parentBuilder.Editor();

        /// <summary>
        /// Editors the specified editor config.
        /// </summary>
        /// <param name="editorConfig">The editor configuration.</param>
        /// <returns></returns>
        public TCollectionBuilder Editor(Action<KonstruktEditorConfigBuilder<TEntityType>> editorConfig) => _parentBuilder.Editor(editorConfig);

        /// <summary>
        /// Editors the specified editor config.
        /// </summary>
        /// <param name="editorConfig">The editor config.</param>
        /// <returns></returns>
        public TCollectionBuilder Editor(KonstruktEditorConfigBuilder<TEntityType> editorConfig) => _parentBuilder.Editor(editorConfig);
        #endregion
    }
}
