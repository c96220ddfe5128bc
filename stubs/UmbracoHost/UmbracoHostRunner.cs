// Stand-in for the start of an Umbraco web host (its runtime can't run here): builds the
// UmbracoBuilder over the site's assemblies, lets the composers register, builds the container and
// publishes the application starting notification, as Umbraco does at boot.
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Umbraco.Cms.Core;
using Umbraco.Cms.Core.Cache;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.Configuration.Models;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Events;
using Umbraco.Cms.Core.Hosting;
using Umbraco.Cms.Core.Logging;
using Umbraco.Cms.Core.Notifications;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Serialization;
using Umbraco.Cms.Core.Services;
using Umbraco.Cms.Core.Strings;
using Umbraco.Extensions;

namespace UmbracoHost;

public static class UmbracoHostRunner
{
    /// <summary>
    /// Starts the site whose code is in <paramref name="siteAssembly"/> and returns its services.
    /// </summary>
    public static IServiceProvider Start(IConfiguration configuration, string contentRoot, Assembly siteAssembly)
    {
        var services = new ServiceCollection();
        var loggerFactory = LoggerFactory.Create(x => x.AddConfiguration(configuration.GetSection("Logging")).AddConsole());
        var hostingEnvironment = new HostingEnvironment(contentRoot);

        var typeLoader = new TypeLoader(
            new TypeFinder(loggerFactory.CreateLogger<TypeFinder>(), new DefaultUmbracoAssemblyProvider(siteAssembly, loggerFactory)),
            loggerFactory.CreateLogger<TypeLoader>());

        var builder = new UmbracoBuilder(services, configuration, typeLoader, loggerFactory, new NoopProfiler(), AppCaches.NoCache, hostingEnvironment);
        builder.AddConfiguration();
        builder.AddComposers();

        // Umbraco's own value converters need its database layer, which isn't served: the stand-in
        // host keeps the converters that its type scan finds outside Umbraco.Cms.Core.
        builder.PropertyValueConverters().Clear()
            .Append(typeLoader.GetTypes<IPropertyValueConverter>().Where(x => x.Assembly != typeof(IPropertyValueConverter).Assembly));

        services.AddSingleton(typeLoader);
        services.AddSingleton(configuration);
        services.AddSingleton<IHostingEnvironment>(hostingEnvironment);
        services.AddSingleton<IShortStringHelper>(f => new DefaultShortStringHelper(
            new DefaultShortStringHelperConfig().WithDefault(f.GetRequiredService<IOptions<RequestHandlerSettings>>().Value)));
        services.AddSingleton(loggerFactory);
        services.AddLogging();
        services.AddUnique<IEditorConfigurationParser, EditorConfigurationParser>();
        services.AddUnique<IConfigurationEditorJsonSerializer, ConfigurationEditorJsonSerializer>();
        services.AddUnique(InMemoryEntityService.Create());
        services.AddDataProtection();
        services.AddHttpContextAccessor();

        builder.Build();
        var provider = services.BuildServiceProvider();
        Umbraco.Cms.Core.DependencyInjection.StaticServiceProvider.Instance = provider;
        Umbraco.Cms.Web.Common.DependencyInjection.StaticServiceProvider.Instance = provider;

        provider.GetRequiredService<IEventAggregator>().Publish(new UmbracoApplicationStartingNotification(RuntimeLevel.Run, false));
        return provider;
    }
}
