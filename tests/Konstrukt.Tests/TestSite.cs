using Konstrukt.Configuration;
using Konstrukt.Configuration.Builders;
using Konstrukt.Events;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Composing;
using Umbraco.Cms.Core.DependencyInjection;
using Umbraco.Cms.Core.Events;
using Umbraco.Extensions;
using UmbracoHost;

namespace Konstrukt.Tests;

/// <summary>
/// Starts the test assembly as a site in the stand-in host, over a new content root. The scenario
/// setting picks what <see cref="TestConfigurator"/> configures.
/// </summary>
public static class TestSite
{
    public static IServiceProvider Start(string scenario, string? contentRoot = null, IDictionary<string, string?>? settings = null)
    {
        contentRoot ??= Directory.CreateTempSubdirectory("konstrukt-tests").FullName;
        var appSettings = Path.Combine(contentRoot, "appsettings.json");
        if (!File.Exists(appSettings))
            File.WriteAllText(appSettings, "{}");

        var configuration = new ConfigurationBuilder()
            .AddJsonFile(appSettings)
            .AddInMemoryCollection(new Dictionary<string, string?>(settings ?? new Dictionary<string, string?>()) { ["Test:Scenario"] = scenario })
            .Build();

        return UmbracoHostRunner.Start(configuration, contentRoot, typeof(TestSite).Assembly);
    }
}

/// <summary>
/// The test site's configurator: what it adds depends on the scenario the test started.
/// </summary>
public class TestConfigurator : IKonstruktConfigurator
{
    private readonly IConfiguration _configuration;

    public TestConfigurator(IConfiguration configuration) => _configuration = configuration;

    public void Configure(KonstruktConfigBuilder builder)
    {
        switch (_configuration["Test:Scenario"])
        {
            case "crm":
                builder.AddSection("Crm", section => section
                    .AddTree("People", "icon-users", tree => tree
                        .AddCollection<Person>(x => x.Id, "Person", "People", "The people")));
                break;
            case "extends its own section":
                builder.AddSection("Crm");
                builder.WithSection("Crm");
                break;
        }
    }
}

/// <summary>
/// The configs the starting notification carried, one list a started site.
/// </summary>
public class StartingNotifications : List<KonstruktConfig>
{
}

public class RecordStartingNotification : INotificationHandler<KonstruktStartingNotification>
{
    private readonly StartingNotifications _notifications;

    public RecordStartingNotification(StartingNotifications notifications) => _notifications = notifications;

    public void Handle(KonstruktStartingNotification notification) => _notifications.Add(notification.Config);
}

public class TestComposer : IComposer
{
    public void Compose(IUmbracoBuilder builder)
    {
        builder.Services.AddSingleton<StartingNotifications>();
        builder.AddNotificationHandler<KonstruktStartingNotification, RecordStartingNotification>();
    }
}
