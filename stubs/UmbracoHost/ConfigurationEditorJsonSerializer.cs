// Stand-in for Umbraco's IConfigurationEditorJsonSerializer (implemented only in Umbraco's unserved
// packages): the JSON of data type configurations, whose property names are the keys of their
// [ConfigurationField] attributes.
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Serialization;

namespace UmbracoHost;

public class ConfigurationEditorJsonSerializer : IConfigurationEditorJsonSerializer
{
    private static readonly JsonSerializerOptions Options = new()
    {
        PropertyNameCaseInsensitive = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers =
            {
                type =>
                {
                    foreach (var property in type.Properties)
                    {
                        var field = property.AttributeProvider?.GetCustomAttributes(typeof(ConfigurationFieldAttribute), true).OfType<ConfigurationFieldAttribute>().FirstOrDefault();
                        if (field != null)
                            property.Name = field.Key;
                    }
                }
            }
        }
    };

    public string Serialize(object? input) => JsonSerializer.Serialize(input, Options);

    public T? Deserialize<T>(string input) => JsonSerializer.Deserialize<T>(input, Options);

    public T? DeserializeSubset<T>(string input, string key) =>
        JsonDocument.Parse(input).RootElement.TryGetProperty(key, out var subset) ? subset.Deserialize<T>(Options) : default;
}
