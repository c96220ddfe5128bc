using Konstrukt.Configuration.Builders;
using Konstrukt.Configuration.Validation;
using System;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents a factory for creating <see cref="KonstruktConfig"/>
    /// </summary>
    public class KonstruktConfigFactory
    {
        private readonly KonstruktConfiguratorCollection _configurators;
        private readonly KonstruktConfigBuilderContext _context;
        private readonly KonstruktConfigValidator _validator;
        /// <summary>
        /// Creates a new config factory
        /// </summary>
        /// <param name="configurators">The configuration instructions used to configure</param>
        /// <param name="context">The context the configuration is built on</param>
        /// <param name="validator">The validator for the config</param>
        public KonstruktConfigFactory(
            KonstruktConfiguratorCollection configurators,
            KonstruktConfigBuilderContext context,
            KonstruktConfigValidator validator)
        {
            _configurators = configurators;
            _context = context;
            _validator = validator;
        }
        /// <summary>
        /// Creates the <see cref="KonstruktConfig"/> using the <see cref="KonstruktConfiguratorCollection"/>
        /// </summary>
        /// <returns>The config</returns>
        public KonstruktConfig Create(Action<KonstruktConfigBuilder> configure = null)
        {
            // A fresh builder is made on each call, so calling Create twice gives two independent
            // configs.
            var builder = KonstruktConfigBuilder.Create(_context);
            // The optional callback runs before the registered configurators. Anything it adds can
            // be seen or extended by them.
            configure?.Invoke(builder);

            // Configurators run in collection order. A later configurator can see and build on
            // what earlier ones added.
            foreach (var configurator in _configurators)
                configurator.Configure(builder);

            var config = builder.Build();
            // Validation runs on the finished config. A config that fails validation is never
            // returned, assuming Validate throws on failure.
            _validator.Validate(config);
            return config;
        }
    }
}
