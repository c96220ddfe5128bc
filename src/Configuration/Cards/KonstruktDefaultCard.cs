/*
 * Adapts a KonstruktCardConfig into a card, copying its display values once at construction while
 * reading its format function and where-clause expression from the config on each access.
 */
using Konstrukt.Configuration.Actions;
using Konstrukt.Models;
using System;
using System.Linq.Expressions;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Serialization;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Cards
{
    public sealed partial class KonstruktDefaultCard : KonstruktCard
    {
        private readonly KonstruktCardConfig _cardConfig;
        public Func<long, object> Format => _cardConfig.Format;

        public LambdaExpression WhereClauseExpression => _cardConfig.WhereClauseExpression;

        public KonstruktDefaultCard(KonstruktCardConfig cardConfig) 
        {
            _cardConfig = cardConfig;
            Alias = _cardConfig.Alias;
            Name = _cardConfig.Name;
            // A null config icon keeps the base default, but Color is copied as is, so a null
            // config color replaces the "blue" default.
            Icon = _cardConfig.Icon ?? Icon;
            Color = _cardConfig.Color;
            Suffix = _cardConfig.Suffix;
        }
    }
}
