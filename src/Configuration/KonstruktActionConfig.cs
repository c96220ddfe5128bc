/*
 * Wraps a collection action as configuration. Its alias, icon, name, confirmation flag and result
 * type come from one instance resolved at construction without services. Visibility checks instead
 * resolve a fresh instance through the caller's service provider.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders;
using Konstrukt.Models;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Defines an Action for a Konstrukt collection
    /// </summary>
    public class KonstruktActionConfig : KonstruktItemConfig, IKonstruktActionBase
    {
        /// <summary>
        /// Resolved once with no service provider, so only members that need no injected
        /// dependencies are read from it.
        /// </summary>
        private readonly IKonstruktAction _actionWithoutDeps;
        public override string Alias => _actionWithoutDeps.Alias;
        public string Icon => _actionWithoutDeps.Icon;
        public string Name => _actionWithoutDeps.Name;
        public bool ConfirmAction => _actionWithoutDeps.ConfirmAction;
        public Type ResultType => _actionWithoutDeps.ResultType;

        [Required]
        public TypeOrInstance<IKonstruktAction> Action { get; internal set; }
        public KonstruktSettingsConfig Settings { get; internal set; }
        public Predicate<KonstruktActionVisibilityContext> VisibilityExpression { get; internal set; }
        public int Ordinal { get; internal set; }

        internal KonstruktActionConfig(TypeOrInstance<IKonstruktAction> action) : base(null)
        {
            _actionWithoutDeps = action.Resolve();
            Action = action;
            // Each visibility check resolves the action again from the context's services, so
            // IsVisible can use its dependencies.
            VisibilityExpression = ctx => Action.Resolve(ctx.ServiceProvider).IsVisible(ctx);
        }

        /// <summary>
        /// Fires the configure method of this action (if it has one)
        /// </summary>
        public KonstruktSettingsConfig Configure(KonstruktConfigBuilderContext context)
        {
            // Configuration runs on the dependency-free instance, not on one resolved from
            // services.
            return _actionWithoutDeps.Configure(context);
        }
    }
}
