using System;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Cards;
using Konstrukt.Models;

namespace Konstrukt.Configuration.Builders
{
    /// <summary>
    /// Fluent base for action builders. TBuilder is the concrete type, so chained calls keep it.
    /// </summary>
    public abstract class KonstruktActionConfigBuilder<TBuilder,TEntityType> : KonstruktBaseConfigBuilder<KonstruktActionConfig>
        where TBuilder : KonstruktActionConfigBuilder<TBuilder,TEntityType>
    {
        protected abstract TBuilder Builder { get; }

        protected KonstruktActionConfigBuilder(KonstruktConfigBuilderContext context, KonstruktActionConfig config) : base(context, config) { }

        /// <summary>
        /// Sets a lambda expression which is executed to determine the visibility of this action.
        /// </summary>
        /// <param name="visibilityExpression"></param>
        /// <returns></returns>
        public TBuilder SetVisibility(Predicate<KonstruktActionVisibilityContext> visibilityExpression)
        {
            _config.VisibilityExpression = visibilityExpression;
            return Builder;
        }

        /// <summary>
        /// Sets an ordinal used to order the action among its siblings.
        /// </summary>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        public TBuilder SetOrdinal(int ordinal)
        {
            _config.Ordinal = ordinal;
            return Builder;
        }

        public override KonstruktActionConfig Build()
        {
            // Settings are computed from the context at build time, before the base build runs.
            _config.Settings = _config.Configure(_context);
            return base.Build();
        }
    }
}
