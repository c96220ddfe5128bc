// The host's part: read the site's configuration, start the site in the Umbraco stand-in host and
// show what the started Konstrukt holds.
using Konstrukt.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using UmbracoHost;

var contentRoot = AppContext.BaseDirectory;
var configuration = new ConfigurationBuilder().SetBasePath(contentRoot).AddJsonFile("appsettings.json").Build();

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
