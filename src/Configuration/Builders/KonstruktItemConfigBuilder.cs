namespace Konstrukt.Configuration.Builders
{
    /// <summary>
    /// Base of the builders of aliased items; TBuilder lets fluent setters return the concrete
    /// builder type.
    /// </summary>
    public abstract class KonstruktItemConfigBuilder<TBuilder, TConfig> : KonstruktBaseConfigBuilder<TConfig>, IKonstruktItemConfigBuilder
        where TBuilder : KonstruktItemConfigBuilder<TBuilder, TConfig>
        where TConfig : KonstruktItemConfig
    {
        /// <summary>
        /// The concrete builder returned from the fluent setters.
        /// </summary>
        protected abstract TBuilder Builder { get; }

        /// <summary>
        /// Gets the alias of the item being built.
        /// </summary>
        public string Alias => _config.Alias;

        protected KonstruktItemConfigBuilder(KonstruktConfigBuilderContext context, TConfig config)
            : base(context, config)
        {
        }

        KonstruktItemConfig IKonstruktItemConfigBuilder.Build()
        {
            return Build();
        }
    }
}
