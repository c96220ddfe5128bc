using Konstrukt.Configuration.Actions;
using Konstrukt.Configuration.Builders;
using Umbraco.Cms.Core.Configuration.Models;
using Umbraco.Cms.Core.Strings;

namespace Konstrukt.Tests;

public class Person
{
    public int Id { get; set; }
    public string Name { get; set; } = "";
    public string Email { get; set; } = "";
    public int Age { get; set; }
    public DateTime Created { get; set; }
    public DateTime Modified { get; set; }
    public bool Active { get; set; }
}

public class Note
{
    public int Id { get; set; }
    public int PersonId { get; set; }
    public string Text { get; set; } = "";
}

public class ExportSettings
{
    public string Format { get; set; } = "";
}

/// <summary>
/// A custom action with settings: its result carries what it was asked to do.
/// </summary>
public class ExportAction : KonstruktAction<ExportSettings, ExportResult>
{
    public override string Alias => "export";
    public override string Name => "Export";

    public override void Configure(KonstruktSettingsConfigBuilder<ExportSettings> settingsConfig) =>
        settingsConfig.AddFieldset("General", fieldset => fieldset.AddField(x => x.Format));

    public override ExportResult Execute(string collectionAlias, object[] entityIds, ExportSettings settings) =>
        new($"{collectionAlias}:{string.Join(",", entityIds)}:{settings.Format}");
}

public class ExportResult : KonstruktActionResult
{
    public ExportResult(string payload) : base(true) => Payload = payload;
}

public static class TestBuilders
{
    public static KonstruktConfigBuilderContext Context() =>
        new(new DefaultShortStringHelper(new DefaultShortStringHelperConfig().WithDefault(new RequestHandlerSettings())));

    public static KonstruktConfigBuilder NewBuilder() => KonstruktConfigBuilder.Create(Context());
}
