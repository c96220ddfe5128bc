// Stand-in for Umbraco's IEditorConfigurationParser (implemented only in Umbraco's unserved
// packages): maps a data type's configuration object to and from the values of its configuration
// editor, by the keys of its [ConfigurationField] properties.
using System.Reflection;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Services;
using Umbraco.Extensions;

namespace UmbracoHost;

public class EditorConfigurationParser : IEditorConfigurationParser
{
    public TConfiguration? ParseFromConfigurationEditor<TConfiguration>(IDictionary<string, object?>? editorValues, IEnumerable<ConfigurationField> configurationFields)
    {
        var configuration = Activator.CreateInstance<TConfiguration>();
        foreach (var field in configurationFields.Where(x => x.PropertyName != null))
        {
            if (editorValues != null && editorValues.TryGetValue(field.Key, out var value) && value != null)
            {
                var property = typeof(TConfiguration).GetProperty(field.PropertyName!)!;
                property.SetValue(configuration, value.TryConvertTo(property.PropertyType).Result);
            }
        }
        return configuration;
    }

    public Dictionary<string, object> ParseToConfigurationEditor<TConfiguration>(TConfiguration? configuration) =>
        typeof(TConfiguration).GetProperties()
            .Select(x => (Property: x, Field: x.GetCustomAttribute<ConfigurationFieldAttribute>()))
            .Where(x => x.Field != null)
            .ToDictionary(x => x.Field!.Key, x => x.Property.GetValue(configuration)!);
}
