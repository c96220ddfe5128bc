/*
 * Contract for configuring a collection's list view: the fields it shows, its page size and, with
 * a warning, a custom layout. The remaining members are obsolete with the error flag set. Their
 * messages send data views, bulk actions and cards to the parent collection builder.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders.DataViews;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.ListViewLayouts;
using System;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders
{
    public interface IKonstruktListViewConfigBuilder<TEntityType>
    {
        /// <summary>
        /// The expression-only AddField returns a chainable field builder; the callback and
        /// prebuilt overloads return this list view builder.
        /// </summary>
        KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression);

        KonstruktListViewConfigBuilder<TEntityType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression, Action<KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>> fieldConfig);

        KonstruktListViewConfigBuilder<TEntityType> AddField<TValueType>(KonstruktListViewFieldConfigBuilder<TEntityType, TValueType> fieldConfig);
        KonstruktListViewConfigBuilder<TEntityType> SetPageSize(int pageSize);
        /// <summary>
        /// This is obsolete without the error flag, so calls still compile but raise a warning. The
        /// layout type must derive from KonstruktListViewLayout and have a public parameterless
        /// constructor.
        /// </summary>
        [Obsolete("Konstrukt will only be supporting the table list view moving forward. You can set a custom list view, but this is not longer concidered a supported feature and may be removed in a future release.")]
        KonstruktListViewConfigBuilder<TEntityType> AddLayout<TListViewLayoutType>() where TListViewLayoutType : KonstruktListViewLayout, new();
        /// <summary>
        /// Every member from here down has the error flag set, so any use breaks the build. Each
        /// message names the collection-level member to use instead.
        /// </summary>
        [Obsolete("Use AddDataView on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause);
        [Obsolete("Use AddDataView on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause);
        /// <summary>
        /// The generic form limits the type to KonstruktDataViewsBuilder&lt;TEntityType&gt;, the
        /// same bound as the collection-level method.
        /// </summary>
        [Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder<TDataViewsBuilderType>() where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType>;
        [Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(Type dataViewsBuilderType);
        [Obsolete("Use SetDataViewsBuilder on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder);
        /// <summary>
        /// On the collection, bulk behaviour comes from ordinary actions whose IsVisible checks for
        /// the bulk action type.
        /// </summary>
        [Obsolete("Use AddAction on the parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddBulkAction<TBulkActionType>() where TBulkActionType : IKonstruktAction;
        [Obsolete("Use AddAction on the parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddBulkAction(Type bulkActionType);
        [Obsolete("Use AddAction on the parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddBulkAction(IKonstruktAction bulkAction);
        /// <summary>
        /// These seven card overloads mirror the collection's AddCard set one for one, but each
        /// returns this list view builder.
        /// </summary>
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause);
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig);
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause);
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig);
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig);
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard<TCardType>() where TCardType : KonstruktCard;
        [Obsolete("Use AddCard on parent collection instead", true)]
        KonstruktListViewConfigBuilder<TEntityType> AddCard(Type cardType);
    }
}
