/*
 * Builds a card for a list view and lets a fluent chain go on into list-view settings. Create
 * makes the card's alias from its name with ToSafeAlias and the context's short string helper,
 * lower-cased. It wraps the alias, name, optional icon and where clause in a new
 * KonstruktCardConfig. Card settings come from the KonstruktCardConfigBuilder base, which gets
 * that config and returns this instance through Builder. Every list-view member here forwards to
 * the KonstruktListViewConfigBuilder given at construction and returns that builder's result
 * unchanged. So a call chain can move from a card back to the list view, or on to another card,
 * without a closure.
 */
using System;
using System.Linq.Expressions;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Cards;
using Konstrukt.Configuration.ListViewLayouts;
using Konstrukt.Configuration.Builders.DataViews;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Builders
{
    public class KonstruktChainableCardConfigBuilder<TEntityType> : KonstruktCardConfigBuilder<KonstruktChainableCardConfigBuilder<TEntityType>, KonstruktCardConfig>, IKonstruktCardConfigBuilder<TEntityType>, IKonstruktListViewConfigBuilder<TEntityType>
    {
        /// <summary>
        /// Card without an icon: passes null as the icon to the other Create overload.
        /// </summary>
        internal static KonstruktChainableCardConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, string name, Expression<Func<TEntityType, bool>> whereClause, KonstruktListViewConfigBuilder<TEntityType> listViewBuilder)
        {
            return Create(context, name, null, whereClause, listViewBuilder);
        }

        internal static KonstruktChainableCardConfigBuilder<TEntityType> Create(KonstruktConfigBuilderContext context, string name, string icon, Expression<Func<TEntityType, bool>> whereClause, KonstruktListViewConfigBuilder<TEntityType> listViewBuilder)
        {
            // The display name is kept as given, while the alias is its safe-alias form forced to
            // lower case, so names differing only in letter case give the same alias.
            var config = new KonstruktCardConfig(name.ToSafeAlias(context.ShortStringHelper).ToLower(), name, icon, null, whereClause);
            return new KonstruktChainableCardConfigBuilder<TEntityType>(context, config, listViewBuilder);
        }

        /// <summary>
        /// List-view builder that every forwarding member delegates to; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly KonstruktListViewConfigBuilder<TEntityType> _listViewBuilder;

        /// <summary>
        /// Lets the generic base return this concrete type from its fluent setters, so card
        /// settings and the forwarded list-view calls stay on one chain.
        /// </summary>
        protected override KonstruktChainableCardConfigBuilder<TEntityType> Builder
        {
            get { return this; }
        }

        /// <summary>
        /// listViewBuilder is stored without a null check, so a null value only surfaces when a
        /// forwarding member is called.
        /// </summary>
        public KonstruktChainableCardConfigBuilder(KonstruktConfigBuilderContext context, KonstruktCardConfig config, KonstruktListViewConfigBuilder<TEntityType> listViewBuilder) : base(context, config, null)
        {
            _listViewBuilder = listViewBuilder;
        }

        /// <summary>
        /// From here down each member leaves this card and returns what the list-view builder
        /// returns, so later calls in the chain act on the list view, not on this card.
        /// </summary>
        public KonstruktListViewConfigBuilder<TEntityType> AddBulkAction<TBulkActionType>() where TBulkActionType : KonstruktBulkAction, new()
        {
            return _listViewBuilder.AddBulkAction<TBulkActionType>();
        }

        public KonstruktListViewConfigBuilder<TEntityType> SetPageSize(int pageSize)
        {
            return _listViewBuilder.SetPageSize(pageSize);
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddLayout<TListViewLayoutType>() where TListViewLayoutType : KonstruktListViewLayout, new()
        {
            return _listViewBuilder.AddLayout<TListViewLayoutType>();
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddDataView(string name, Expression<Func<TEntityType, bool>> whereClause)
        {
            return _listViewBuilder.AddDataView(name, whereClause);
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddDataView(string groupName, string name, Expression<Func<TEntityType, bool>> whereClause)
        {
            return _listViewBuilder.AddDataView(groupName, name, whereClause);
        }

        public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder<TDataViewsBuilderType>()
            where TDataViewsBuilderType : KonstruktDataViewsBuilder<TEntityType>
        {
            return _listViewBuilder.SetDataViewsBuilder<TDataViewsBuilderType>();
        }

        public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(Type dataViewsBuilderType)
        {
            return _listViewBuilder.SetDataViewsBuilder(dataViewsBuilderType);
        }

        public KonstruktListViewConfigBuilder<TEntityType> SetDataViewsBuilder(KonstruktDataViewsBuilder<TEntityType> dataViewsBuilder)
        {
            return _listViewBuilder.SetDataViewsBuilder(dataViewsBuilder);
        }

        /// <summary>
        /// Unlike the overloads that take a configuration action or a prepared field builder, this
        /// one returns a chainable field builder, so field settings can follow inline.
        /// </summary>
        public KonstruktChainableListViewFieldConfigBuilder<TEntityType, TValueType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression)
        {
            return _listViewBuilder.AddField(fieldExpression);
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddField<TValueType>(Expression<Func<TEntityType, TValueType>> fieldExpression, Action<KonstruktListViewFieldConfigBuilder<TEntityType, TValueType>> fieldConfig)
        {
            return _listViewBuilder.AddField(fieldExpression, fieldConfig);
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddField<TValueType>(KonstruktListViewFieldConfigBuilder<TEntityType, TValueType> fieldConfig)
        {
            return _listViewBuilder.AddField(fieldConfig);
        }

        /// <summary>
        /// Returns the card builder produced by the list view, so the chain moves to that card and
        /// later card settings no longer apply to this one.
        /// </summary>
        public KonstruktChainableCardConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause)
        {
            return _listViewBuilder.AddCard(name, whereClause);
        }

        /// <summary>
        /// With a configuration action the card is set up inside the callback, and the chain
        /// returns to the list-view builder instead of a card builder.
        /// </summary>
        public KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig)
        {
            return _listViewBuilder.AddCard(name, whereClause, cardConfig);
        }

        public KonstruktChainableCardConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause)
        {
            return _listViewBuilder.AddCard(name, icon, whereClause);
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddCard(string name, string icon, Expression<Func<TEntityType, bool>> whereClause, Action<KonstruktCardConfigBuilder<TEntityType>> cardConfig)
        {
            return _listViewBuilder.AddCard(name, icon, whereClause, cardConfig);
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddCard(KonstruktCardConfigBuilder<TEntityType> cardConfig)
        {
            return _listViewBuilder.AddCard(cardConfig);
        }

        /// <summary>
        /// Card given by type rather than by name and where clause; it is handed straight to the
        /// list-view builder.
        /// </summary>
        public KonstruktListViewConfigBuilder<TEntityType> AddCard<TCardType>() where TCardType : KonstruktCard
        {
            return _listViewBuilder.AddCard<TCardType>();
        }

        public KonstruktListViewConfigBuilder<TEntityType> AddCard(Type cardType)
        {
            return _listViewBuilder.AddCard(cardType);
        }
    }
}
