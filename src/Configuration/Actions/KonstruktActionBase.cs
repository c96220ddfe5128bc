using System;
using Konstrukt.Configuration.Builders;

namespace Konstrukt.Configuration.Actions
{

    // <summary>
    // Represents a parameterless base action
    // </summary>
    // <typeparam name="TResult">The result type of the action</typeparam>
    public abstract class KonstruktActionBase<TResult> : IKonstruktAction where TResult : KonstruktActionResult
    {
        // <inheritdoc />
        protected KonstruktActionBase()
        {
            // Default icon; subclasses may replace it through the protected setter.
            Icon = "icon-settings";
        }

        // <inheritdoc />
        public virtual KonstruktSettingsConfig Configure(KonstruktConfigBuilderContext context) => null;

        /// <summary>
        /// The result type of the action
        /// </summary>
        public virtual Type ResultType => typeof(TResult);

        // <inheritdoc />
        public virtual string Icon { get; protected set; }

        // <inheritdoc />
        public abstract string Alias { get; }

        // <inheritdoc />
        public abstract string Name { get; }

        // <summary>
        // Executes the action with the specified settings.
        // </summary>
        // <param name="collectionAlias">The alias of the collection</param>
        // <param name="entityIds">Represents a IEnumerable list of entity ids</param>
        // <param name="settings">Custom settings used by the action</param>
        // <returns>The result of the action.</returns>
        public abstract KonstruktActionResult Execute(string collectionAlias, object[] entityIds, object settings);

        // <inheritdoc />
        public virtual bool ConfirmAction { get; protected set; }


        // <inheritdoc />
        public virtual bool IsVisible(KonstruktActionVisibilityContext ctx) => false;
    }
}
