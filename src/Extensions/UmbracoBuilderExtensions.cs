/*
 * Registers Konstrukt's core services with an Umbraco builder. These include settings bound from
 * the "Konstrukt" section, configurator types found by a dedicated type loader, and the
 * configuration pipeline whose factory produces KonstruktConfig. Tree helpers, repositories, the
 * entity service, startup handlers, the security helper and the licensing service are registered
 * too. The builder is returned for chaining.
 */
using Konstrukt.Configuration;
using Konstrukt.Configuration.Builders;
using Konstrukt.Configuration.Filters;
using Konstrukt.Configuration.Validation;
using Konstrukt.Events.Handlers;
using Konstrukt.Helpers;
using Konstrukt.Licensing;
using Konstrukt.Persistence;
using Konstrukt.Resolvers;
using Konstrukt.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Hosting;
using Umbraco.Cms.Core.Notifications;
using Umbraco.Extensions;

namespace Konstrukt.Extensions
{
    internal static class UmbracoBuilderExtensions
    {
        public static IUmbracoBuilder AddKonstruktCore(this IUmbracoBuilder builder)
        {
            var konstruktTypeLoader = KonstruktTypeLoaderFactory.Create(builder);

            builder.Services.Configure<KonstruktSettings>(builder.Config.GetSection("Konstrukt"));

            // Configurator types are supplied as a delegate, so the type scan runs only when the
            // collection builder asks for them.
            builder
                .WithCollectionBuilder<KonstruktConfiguratorCollectionBuilder>()
                .Add(() => konstruktTypeLoader.GetTypes<IKonstruktConfigurator>());

            builder.Services.AddSingleton<KonstruktConfigBuilderContext>();
            builder.Services.AddSingleton<KonstruktConfigValidator>();
            builder.Services.AddSingleton<KonstruktConfigFactory>();
            // KonstruktConfig itself is whatever KonstruktConfigFactory.Create returns, obtained
            // through the factory singleton registered just above.
            builder.Services.AddUnique(f => f.GetRequiredService<KonstruktConfigFactory>().Create());

            // Six helpers share the IKonstruktTreeHelper service type: resolving
            // IEnumerable<IKonstruktTreeHelper> yields all of them, while a single resolution gets
            // the last one registered.
            builder.Services.AddSingleton<IKonstruktTreeHelper, UmbracoContentTreeHelper>();
            builder.Services.AddSingleton<IKonstruktTreeHelper, UmbracoMediaTreeHelper>();
            builder.Services.AddSingleton<IKonstruktTreeHelper, VendrStoresTreeHelper>();
            builder.Services.AddSingleton<IKonstruktTreeHelper, VendrSettingsTreeHelper>();
            builder.Services.AddSingleton<IKonstruktTreeHelper, UmbracoMemberTreeHelper>();
            builder.Services.AddSingleton<IKonstruktTreeHelper, UmbracoMemberGroupTreeHelper>();

            builder.Services.AddTransient<KonstruktPropertyFilterHandlerFactory>();
            builder.Services.AddUnique<KonstruktGenericRepositoryFactory, KonstruktRepositoryFactory>();
            builder.Services.AddSingleton<KonstruktEntityService>();

            builder.AddNotificationHandler<UmbracoApplicationStartingNotification, StartKonstrukt>();
            // Both handlers answer the same starting notification; EnsureKonstruktId depends on
            // the IConfigManipulator registered next.
            builder.AddNotificationHandler<UmbracoApplicationStartingNotification, EnsureKonstruktId>();
            builder.Services.AddUnique<IConfigManipulator, JsonConfigManipulator>();

            builder.Services.AddUnique<IKonstruktNodeUdiResolver, DefaultKonstruktNodeUdiResolver>();

            builder.Services.AddSingleton<ScopedExecutionContext>();

            builder.Services.AddUnique<IKonstruktSecurityHelper, DataProtectionProviderSecurityHelper>();

            builder.Services.AddSingleton<ILicensingFingerprinter, InstanceIdLicensingFingerprinter>();
            // The licensing service gets every registered fingerprinter, an empty license list,
            // and a single licensing directory read from the bound settings.
            builder.Services.AddSingleton(f => new LicensingService(
                f.GetServices<ILicensingFingerprinter>(),
                Enumerable.Empty<ILicense>(),
                new[] { f.GetRequiredService<IOptions<KonstruktSettings>>().Value.Licensing.Directory },
                f.GetRequiredService<IHostingEnvironment>()));

            return builder;
        }
    }
}
