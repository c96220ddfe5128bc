namespace Konstrukt.Configuration.Builders
{
    using System;
    using System.Linq.Expressions;
    using Konstrukt.Configuration.Actions;
    using Konstrukt.Configuration.Builders.DataViews;
    using Konstrukt.Configuration.Cards;
    using Konstrukt.Configuration.ListViewLayouts;
    using Konstrukt.Configuration.MenuItems;

    /// <summary>
    /// Class to build CollectionKonstruktListViewField model.
    /// </summary>
    /// <typeparam name="TEntityType">The type of the entity type.</typeparam>
    /// <typeparam name="TValueType">The type of the value type.</typeparam>
    public class KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType> : KonstruktListViewFieldConfigBuilder<KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType>, TEntityType, TValueType>, IKonstruktListViewConfigBuilder<TEntityType>
    {
        /// <summary>
        /// Every delegated member forwards to this list view builder, so a chained call such as
        /// AddField or SetPageSize lands on the same list view this field belongs to rather than on
        /// a new one.
        /// </summary>
        private readonly KonstruktListViewConfigBuilder<TEntityType> _listViewBuilder;

        /// <summary>
        /// Gets the builder.
        /// </summary>
        /// <value>
        /// The builder.
        /// </value>
        protected override KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType> Builder => this;

        /// <summary>
        /// Entry point used by the list view builder; the constructor is private, so the field
        /// config and this builder are always created together from one property expression.
        /// </summary>
        internal static KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType> Create(KonstruktConfigBuilderContext context, Expression<Func<TEntityType, TValueType>> propertyExpression, KonstruktListViewConfigBuilder<TEntityType> listViewBuilder)
        {
            // The config is built straight from the property expression, so the field's identity
            // comes from the lambda given here; the value type TValueType is fixed at this point
            // and later field calls with another type get their own builder.
            var config = new KonstruktListViewFieldConfig(propertyExpression);

            // The returned builder holds both this field's config and a link back to the owning
            // list view, which is what lets callers keep chaining after configuring the field.
            return new KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType>(context, config, listViewBuilder);
        }

        /// <summary>
        /// Private so that only Create can build one, keeping the list view link always set and
        /// never null when reached through Create.
        /// </summary>
        private KonstruktChainableListViewFieldConfigBuilder(KonstruktConfigBuilderContext context, KonstruktListViewFieldConfig config, KonstruktListViewConfigBuilder<TEntityType> listViewBuilder)
            : base(context, config) => _listViewBuilder = listViewBuilder;

        /// <summary>
        /// Gets the collection builder.
        /// </summary>
        /// <value>
        /// The collection.
        /// </value>
        public KonstruktListViewConfigBuilder<TEntityType> _ => _listViewBuilder;

        /// <summary>
        /// Adds the field.
        /// </summary>
        /// <typeparam name="TFieldValueType"></typeparam>
        /// <param name="fieldExpression">The field expression.</param>
        /// <returns></returns>
        public KonstruktChainableListViewFieldConfigBuilder<TEntityType, TFieldValueType> AddField<TFieldValueType>(Expression<Func<TEntityType, TFieldValueType>> fieldExpression) => _listViewBuilder.AddField<TFieldValueType>(fieldExpression);

        /// <summary>
        /// Adds the field.
        /// </summary>
        /// <typeparam name="TFieldValueType"></typeparam>
        /// <param name="fieldExpression">The field expression.</param>
        /// <param name="fieldConfig">The field config.</param>
        /// <returns></returns>
        public KonstruktListViewConfigBuilder<TEntityType> AddField<TFieldValueType>(Expression<Func<TEntityType, TFieldValueType>> fieldExpression, Action<KonstruktListViewFieldConfigBuilder<TEntityType, TFieldValueType>> fieldConfig) => _listViewBuilder.AddField<TFieldValueType>(fieldExpression, fieldConfig);

        /// <summary>
        /// Adds the field.
        /// </summary>
        /// <typeparam name="TFieldValueType"></typeparam>
        /// <param name="fieldConfig">The field config.</param>
        /// <returns></returns>
        public KonstruktListViewConfigBuilder<TEntityType> AddField<TFieldValueType>(KonstruktListViewFieldConfigBuilder<TEntityType, TFieldValueType> fieldConfig) => _listViewBuilder.AddField<TFieldValueType>(fieldConfig);

        /// <summary>
        /// Sets the size of the page.
        /// </summary>
        /// <param name="pageSize">Size of the page.</param>
        /// <returns></returns>
        public KonstruktListViewConfigBuilder<TEntityType> SetPageSize(int pageSize) => _listViewBuilder.SetPageSize(pageSize);

        /// <summary>
        /// Adds the layout.
        /// </summary>
        /// <typeparam name="TListViewLayoutType">The type of the list view layout type.</typeparam>
        /// <returns></returns>
        [Obsolete("Konstrukt will only be supporting the table list view moving forward. You can set a custom list view, but this is not longer concidered a supported feature and may be removed in a future release.")]
        public KonstruktListViewConfigBuilder<TEntityType> AddLayout<TListViewLayoutType>() where TListViewLayoutType : KonstruktListViewLayout, new() => _listViewBuilder.AddLayout<TListViewLayoutType>();

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        [Obsolete("Use AddDataView on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause) => _listViewBuilder.AddDataView(name, whereClause);

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        [Obsolete("Use AddDataView on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause) => _listViewBuilder.AddDataView(groupName, name, whereClause);

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <typeparam name="TDataViewsBuilderType">The type of the data views container builder type.</typeparam>
        /// <returns></returns>
        [Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType> => _listViewBuilder.SetDataViewsBuilder<TDataViewsBuilderType>();

        /// <summary>
        /// Adds the data view.
        /// </summary>
        /// <param name="dataViewsBuilderType">Type of the data views container builder type.</param>
        /// <returns></returns>
        [Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(Type dataViewsBuilderType) => _listViewBuilder.SetDataViewsBuilder(dataViewsBuilderType);

        /// <summary>
        /// Sets the data views container.
        /// </summary>
        /// <param name="dataViewsBuilder">The data views builder.</param>
        /// <returns></returns>
        [Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
        public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder) => _listViewBuilder.SetDataViewsBuilder(dataViewsBuilder);

        /// <summary>
        /// Adds the bulk action.
        /// </summary>
        /// <typeparam name="TBulkActionType">The type of the bulk action type.</typeparam>
        /// <returns></returns>
        [Obsolete("Use AddAction on the parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddBulkAction<TBulkActionType>() where TBulkActionType : IKonstruktAction => _listViewBuilder.AddBulkAction<TBulkActionType>();

        /// <summary>
        /// Adds the bulk action.
        /// </summary>
        /// <param name="bulkActionType">Type of the bulk action.</param>
        /// <returns></returns>
        [Obsolete("Use AddAction on the parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddBulkAction(Type bulkActionType) => _listViewBuilder.AddBulkAction(bulkActionType);

        /// <summary>
        /// Adds the bulk action.
        /// </summary>
        /// <param name="bulkAction">The bulk action.</param>
        /// <returns></returns>
        [Obsolete("Use AddAction on the parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddBulkAction(IKonstruktAction bulkAction) => _listViewBuilder.AddBulkAction(bulkAction);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause) => _listViewBuilder.AddCard(name, whereClause);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="cardConfig">The card config.</param>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => _listViewBuilder.AddCard(name, whereClause, cardConfig);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause) => _listViewBuilder.AddCard(name, icon, whereClause);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="cardConfig">The card config.</param>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig) => _listViewBuilder.AddCard(name, icon, whereClause, cardConfig);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="cardConfig">The card config.</param>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig) => _listViewBuilder.AddCard(cardConfig);

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <typeparam name="TCardType">The type of the card type.</typeparam>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard<TCardType>() where TCardType : KonstruktCard => _listViewBuilder.AddCard<TCardType>();

        /// <summary>
        /// Adds the card.
        /// </summary>
        /// <param name="cardType">Type of the card.</param>
        /// <returns></returns>
        [Obsolete("Use AddCard on parent collection instead", true)]
        public new KonstruktListViewConfigBuilder<TEntityType> AddCard(Type cardType) => _listViewBuilder.AddCard(cardType);
    }
}
