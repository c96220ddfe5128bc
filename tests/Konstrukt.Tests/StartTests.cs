/*
 * Starts sites through TestSite and checks what startup leaves behind. The checks cover the built
 * config, the single starting notification that carries that config, and the instance id in
 * appsettings.json. The tests also cover an existing id being preserved and a config that fails
 * validation aborting the start.
 */
using Konstrukt.Configuration;
using Konstrukt.Configuration.Validation;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Konstrukt.Tests;

public class StartTests
{
    [Fact]
    public void The_host_finds_the_composer_builds_the_config_and_writes_an_instance_id()
    {
        var contentRoot = Directory.CreateTempSubdirectory("konstrukt-tests").FullName;

        var services = TestSite.Start("crm", contentRoot);

        var config = services.GetRequiredService<KonstruktConfig>();
        // The section added as "Crm" is expected under the key "crm" with its display name
        // unchanged.
        Assert.Equal("Crm", config.Sections["crm"].Name);
        // Exactly one starting notification is recorded, and it carries the very config instance
        // registered in the container.
        Assert.Same(config, Assert.Single(services.GetRequiredService<StartingNotifications>()));
        // The id is read back from the file on disk, so startup must have written it into
        // appsettings.json rather than only into memory.
        var id = (string?)JObject.Parse(File.ReadAllText(Path.Combine(contentRoot, "appsettings.json")))["Konstrukt"]?["Id"];
        Assert.True(Guid.TryParse(id, out _));
    }

    [Fact]
    public void An_instance_id_already_configured_is_kept()
    {
        var contentRoot = Directory.CreateTempSubdirectory("konstrukt-tests").FullName;
        var appSettings = Path.Combine(contentRoot, "appsettings.json");
        // A non-GUID id is used so the test can tell it was kept and not replaced by a generated
        // GUID.
        File.WriteAllText(appSettings, """{ "Konstrukt": { "Id": "site-id" } }""");

        TestSite.Start("crm", contentRoot);

        Assert.Equal("site-id", (string?)JObject.Parse(File.ReadAllText(appSettings))["Konstrukt"]?["Id"]);
    }

    [Fact]
    public void A_config_that_fails_validation_stops_the_start()
    {
        // This scenario adds the "Crm" section and then extends it again in the same configurator,
        // which validation is expected to reject.
        var ex = Assert.Throws<KonstruktConfigValidationException>(() => TestSite.Start("extends its own section"));

        Assert.Contains("crm", ex.Message);
    }
}
