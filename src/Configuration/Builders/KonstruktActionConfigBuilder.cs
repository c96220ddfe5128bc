/*
 * Concrete fluent builder for a card action. Create wraps the action in a new
 * KonstruktActionConfig and hands it to the private constructor. The optional callback then sets
 * the config through the inherited fluent setters before Build fills in the settings.
 */
using System;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Cards;
using Konstrukt.Models;

namespace Konstrukt.Configuration.Builders
{
    public class KonstruktActionConfigBuilder : KonstruktActionConfigBuilder<KonstruktActionConfigBuilder, KonstruktCardConfig>, IKonstruktActionConfigBuilder
    {
        /// <summary>
        /// Returning this lets the inherited SetVisibility and SetOrdinal calls chain with this
        /// concrete builder type.
        /// </summary>
        protected override KonstruktActionConfigBuilder Builder => this;
        public Type ActionType => _config.Action.ResolveType();

        public static KonstruktActionConfigBuilder Create(KonstruktConfigBuilderContext context, TypeOrInstance<IKonstruktAction> action, Action<KonstruktActionConfigBuilder> configure = null)  
        {
            var config = new KonstruktActionConfig(action);
            return new KonstruktActionConfigBuilder(context, config, configure);
        }

        private KonstruktActionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktActionConfig config, Action<KonstruktActionConfigBuilder> configure = null) : base (context, config) 
        { 
            configure?.Invoke(this);
        }
    }
}
