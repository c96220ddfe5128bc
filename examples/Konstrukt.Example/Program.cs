// The host's part: read the site's configuration, start the site in the Umbraco stand-in host and
// show what the started Konstrukt holds.
using System.Data.Common;
using Konstrukt.Configuration;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using UmbracoHost;

var contentRoot = AppContext.BaseDirectory;
Directory.SetCurrentDirectory(contentRoot);
var configuration = new ConfigurationBuilder().SetBasePath(contentRoot).AddJsonFile("appsettings.json").Build();

// The site's own data: the provider its connection string names, and the table of its collection.
DbProviderFactories.RegisterFactory("Microsoft.Data.Sqlite", SqliteFactory.Instance);
using (var connection = new SqliteConnection(configuration.GetConnectionString("umbracoDbDSN")))
{
    connection.Open();
    using var command = connection.CreateCommand();
    command.CommandText = "CREATE TABLE IF NOT EXISTS People (Id INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT)";
    command.ExecuteNonQuery();
}

var services = UmbracoHostRunner.Start(configuration, contentRoot, typeof(Program).Assembly);

var config = services.GetRequiredService<KonstruktConfig>();
foreach (var section in config.Sections.Values)
    Console.WriteLine($"Section: {section.Alias}");
foreach (var tree in config.Trees.Values)
    Console.WriteLine($"Tree: {tree.Alias}");
foreach (var collection in config.Collections.Values)
    Console.WriteLine($"Collection: {collection.Alias}");

configuration.Reload();
Console.WriteLine($"Instance id: {configuration["Konstrukt:Id"]}");
