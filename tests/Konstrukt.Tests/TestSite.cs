/*
 * Starts the test assembly as a site over a temporary content root and supplies the pieces that
 * site needs. TestConfigurator reads the "Test:Scenario" value that Start injects and builds the
 * matching sections and collections. TestComposer registers the singletons and notification
 * handlers the tests inspect: the list of starting configs and the memo store. StartWithDatabase
 * first creates an SQLite file with the People and Notes tables through Execute, then starts the
 * "entities" scenario with connection strings pointing at that file.
 */
using Konstrukt.Configuration;
using Konstrukt.Configuration.Builders;
using Konstrukt.Configuration.Filters;
using Konstrukt.Events;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using System.Data.Common;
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
    /// <summary>
    /// Registers the SQLite ADO.NET factory under the invariant name used as ProviderName below,
    /// once, before any Start, so connection strings naming that provider can be resolved.
    /// </summary>
    static TestSite() => DbProviderFactories.RegisterFactory("Microsoft.Data.Sqlite", SqliteFactory.Instance);

    public static IServiceProvider Start(string scenario, string? contentRoot = null, IDictionary<string, string?>? settings = null)
    {
        // Each call without a content root gets its own new temporary folder, so sites never share
        // settings or files.
        contentRoot ??= Directory.CreateTempSubdirectory("konstrukt-tests").FullName;
        var appSettings = Path.Combine(contentRoot, "appsettings.json");
        // The JSON file is added as a required source and startup writes the instance id into it,
        // so an empty object is created when it is absent.
        if (!File.Exists(appSettings))
            File.WriteAllText(appSettings, "{}");

        // The in-memory values come after the JSON file and override it; the caller's settings are
        // copied, and "Test:Scenario" is set last, so it replaces any scenario key the caller
        // passed.
        var configuration = new ConfigurationBuilder()
            .AddJsonFile(appSettings)
            .AddInMemoryCollection(new Dictionary<string, string?>(settings ?? new Dictionary<string, string?>()) { ["Test:Scenario"] = scenario })
            .Build();

        // Handing over the test assembly is how the host is expected to find TestComposer and
        // TestConfigurator.
        return UmbracoHostRunner.Start(configuration, contentRoot, typeof(TestSite).Assembly);
    }

    /// <summary>
    /// Starts the entities site over a new SQLite database holding the site's tables.
    /// </summary>
    public static IServiceProvider StartWithDatabase(out string connectionString)
    {
        var contentRoot = Directory.CreateTempSubdirectory("konstrukt-tests").FullName;
        connectionString = $"Data Source={Path.Combine(contentRoot, "crm.db")}";
        // The tables must exist before Start, because the site is configured against them as it
        // starts; column names match the Person and Note properties.
        Execute(connectionString, """
            CREATE TABLE People (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Email TEXT, Age INTEGER, Created TEXT, Modified TEXT,
                Active INTEGER, Deleted INTEGER, Team TEXT, Status INTEGER);
            CREATE TABLE Notes (Id INTEGER PRIMARY KEY AUTOINCREMENT, PersonId INTEGER, Text TEXT, Removed INTEGER);
            """);

        // The "crm" collection connection and the main Umbraco connection both point at the same
        // database file.
        return Start("entities", contentRoot, new Dictionary<string, string?>
        {
            ["ConnectionStrings:crm"] = connectionString,
            ["ConnectionStrings:crm_ProviderName"] = "Microsoft.Data.Sqlite",
            ["ConnectionStrings:umbracoDbDSN"] = connectionString,
            ["ConnectionStrings:umbracoDbDSN_ProviderName"] = "Microsoft.Data.Sqlite",
        });
    }

    /// <summary>
    /// Opens a fresh connection per call; ExecuteScalar runs the whole batch and returns the first
    /// column of the first row, or null when there is none, such as for DDL.
    /// </summary>
    public static object? Execute(string connectionString, string sql)
    {
        using var connection = new SqliteConnection(connectionString);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        return command.ExecuteScalar();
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
        // An unknown or missing scenario falls through every case and configures nothing.
        switch (_configuration["Test:Scenario"])
        {
            case "crm":
                builder.AddSection("Crm", section => section
                    .AddTree("People", "icon-users", tree => tree
                        .AddCollection<Person>(x => x.Id, "Person", "People", "The people")));
                break;
            case "entities":
                // The "entities" scenario exercises most collection features on one Person
                // collection and adds a Memo collection beside it that uses MemoRepository instead
                // of the database.
                builder.AddSection("Crm", section => section.AddTree("People", "icon-users", tree => tree
                    .AddCollection<Person>(x => x.Id, "Person", "People", "The people", people => people
                        .SetConnectionString("crm")
                        .SetNameProperty(x => x.Name)
                        .SetDateCreatedProperty(x => x.Created)
                        .SetDateModifiedProperty(x => x.Modified)
                        .AddEncryptedProperty(x => x.Email!)
                        .SetDeletedProperty(x => x.Deleted)
                        .SetFilter(x => x.Team != "retired")
                        .AddFilterableProperty(x => x.Name, filter => { })
                        .AddFilterableProperty(x => x.Age, filter => { })
                        .AddFilterableProperty(x => x.Created, filter => { })
                        .AddFilterableProperty(x => x.Active, filter => { })
                        .AddFilterableProperty(x => x.Team, filter => filter.AddOption("red", "Red").AddOption("blue", "Blue").SetMode(KonstruktFilterMode.MultipleChoice))
                        .AddFilterableProperty(x => x.Status, filter => { })
                        .AddDataView("Adults", x => x.Age >= 18)
                        .AddCard("Adults", x => x.Age >= 18, card => card.SetFormat(count => $"{count} adults"))
                        .AddAction<ExportAction>(action => { })
                        .AddChildCollection<Note>(x => x.Id, x => x.PersonId, "Note", "Notes", "Notes on a person", notes => notes
                            .SetDeletedProperty(x => x.Removed)
                            .AddCard<ParentCard>()))
                    .AddCollection<Memo>(x => x.Id, "Memo", "Memos", "Memos", memos => memos.SetRepositoryType<MemoRepository>())));
                break;
            case "extends its own section":
                // Adding a section and then extending the same name is the invalid setup that
                // StartTests expects validation to reject.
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

/// <summary>
/// Appends each starting config to the site's singleton list, which is how StartTests sees the
/// config exactly once.
/// </summary>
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
        // Singletons, so the notification handler and MemoRepository share one list and one store
        // per started site.
        builder.Services.AddSingleton<StartingNotifications>();
        builder.Services.AddSingleton<MemoStore>();
        builder.AddNotificationHandler<KonstruktEntitySavingNotification, CancelBlockedSaving>();
        builder.AddNotificationHandler<KonstruktStartingNotification, RecordStartingNotification>();
    }
}

/// <summary>
/// A site's listener that refuses to save a person named Blocked.
/// </summary>
public class CancelBlockedSaving : INotificationHandler<KonstruktEntitySavingNotification>
{
    public void Handle(KonstruktEntitySavingNotification notification)
    {
        // Only a Person whose new state has the exact, case-sensitive name "Blocked" is cancelled;
        // other entities and names save normally.
        if (notification.Entity.After is Person { Name: "Blocked" })
            notification.Cancel = true;
    }
}
