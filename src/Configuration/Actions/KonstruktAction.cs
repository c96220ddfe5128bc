using System;
using Konstrukt.Configuration.Builders;

namespace Konstrukt.Configuration.Actions
{
    // <summary>
    // Represents a parameterless base action
    // </summary>
    public interface IKonstruktActionBase
    {
        /// <summary>
        /// The icon of the result action
        /// </summary>
        string Icon { get; }
        /// <summary>
        /// The alias of the action
        /// </summary>
        string Alias { get; }

        /// <summary>
        /// The friendly name of the action
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Indicates whether to prompt before performing the action
        /// </summary>
        bool ConfirmAction { get; }

        /// <summary>
        /// Set up the settings of the <see cref="IKonstruktAction" />
        /// </summary>
        /// <param name="context">The config builder context</param>
        KonstruktSettingsConfig Configure(KonstruktConfigBuilderContext context);

        /// <summary>
        /// The expected result type
        /// </summary>
        Type ResultType => typeof(KonstruktActionResult);
    }

    // <summary>
    // Represents a parameterless action
    // </summary>
    // <typeparam name="TResult">The result type of the action</typeparam>
    public abstract class KonstruktAction<TResult> : KonstruktActionBase<TResult>, IKonstruktAction where TResult : KonstruktActionResult
    {
        // <summary>
        // Executes the action.
        // </summary>
        // <param name="collectionAlias">The alias of the collection</param>
        // <param name="entityIds">Represents a IEnumerable list of entity ids</param>
        // <returns>The result of the action.</returns>
        public abstract TResult Execute(string collectionAlias, object[] entityIds);

        // <inheritdoc />
        public override KonstruktActionResult Execute(string collectionAlias, object[] entityIds, object settings) => Execute(collectionAlias, entityIds);
    }


    // <summary>
    // Represents a simple settings action
    // </summary>
    // <typeparam name="TSettings">The settings type</typeparam>
    // <typeparam name="TResult">The result type</typeparam>
    public abstract class KonstruktAction<TSettings, TResult> : KonstruktActionBase<TResult>, IKonstruktAction where TSettings : new() where TResult : KonstruktActionResult
    {


        // <inheritdoc />
        public override KonstruktSettingsConfig Configure(KonstruktConfigBuilderContext context) => KonstruktSettingsConfigBuilder<TSettings>.Create(context, this.Configure).Build();

        // <summary>
        // Configure the default settings of the action
        // </summary>
        public abstract void Configure(KonstruktSettingsConfigBuilder<TSettings> settingsConfig);

        // <summary>
        // Executes the action with the specified settings.
        // </summary>
        // <param name="collectionAlias">The alias of the collection</param>
        // <param name="entityIds">Represents a IEnumerable list of entity ids</param>
        // <param name="settings">The action result settings</param>
        // <returns>The result of the action.</returns>
        public abstract TResult Execute(string collectionAlias, object[] entityIds, TSettings settings);

        // <inheritdoc />
        public override KonstruktActionResult Execute(string collectionAlias, object[] entityIds, object settings) => Execute(collectionAlias, entityIds, (TSettings)settings);
    }
}
