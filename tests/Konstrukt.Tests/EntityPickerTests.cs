/*
 * Tests the "Konstrukt.EntityPicker" data editor of a started test site whose database holds the
 * seeded people. PropertyType turns configuration JSON into the editor's configuration through its
 * configuration editor and the registered JSON serializer. It then wraps that configuration in a
 * published property type whose content type factory, PublishedDataTypes, hands back that one data
 * type, so the site's value converter collection picks the converter. The tests convert stored
 * values through that property type and check the configuration, the model type and the entities
 * that result.
 */
using Konstrukt.PropertyEditors;
using Microsoft.Extensions.DependencyInjection;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Serialization;
using Xunit;

namespace Konstrukt.Tests;

public class EntityPickerTests
{
    private readonly IServiceProvider _services;

    public EntityPickerTests()
    {
        // xUnit makes a new instance for each test, so each test starts its own site and seeds the
        // same five people.
        _services = TestSite.StartWithDatabase(out var connectionString);
        EntityTests.SeedPeople(connectionString);
    }

    /// <summary>
    /// Single throws unless exactly one registered data editor has this alias.
    /// </summary>
    private IDataEditor Picker => _services.GetRequiredService<DataEditorCollection>().Single(x => x.Alias == "Konstrukt.EntityPicker");

    private PublishedPropertyType PropertyType(string configurationJson)
    {
        // FromDatabase reads the stored JSON into the editor's configuration object.
        var configuration = Picker.GetConfigurationEditor().FromDatabase(configurationJson, _services.GetRequiredService<IConfigurationEditorJsonSerializer>());
        // The data type id 1 matches the one PublishedDataType below, and the configuration is
        // handed over through a Lazy.
        return new PublishedPropertyType("people", 1, false, ContentVariation.Nothing,
            _services.GetRequiredService<PropertyValueConverterCollection>(), new NoopPublishedModelFactory(),
            new PublishedDataTypes(new PublishedDataType(1, "Konstrukt.EntityPicker", new Lazy<object?>(() => configuration))));
    }

    [Fact]
    public void A_stored_value_converts_into_the_collections_entities_in_order()
    {
        // The collection is given as section alias, then collection alias. The JSON key "showOpen"
        // is expected to fill ShowOpenButton.
        var propertyType = PropertyType("""{ "collection": "crm,person", "maxItems": 2, "showOpen": true }""");

        // Converts the stored "3,1" first to the intermediate value, then to the model. The people
        // keep the stored order, so id 3 (Cid) comes before id 1 (Ann).
        var value = propertyType.ConvertInterToObject(null!, PropertyCacheLevel.Element, propertyType.ConvertSourceToInter(null!, "3,1", false), false);

        var configuration = propertyType.DataType.ConfigurationAs<KonstruktEntityPickerConfiguration>()!;
        Assert.Equal(("crm,person", 2, true), (configuration.Collection, configuration.MaxItems, configuration.ShowOpenButton));
        Assert.Equal(typeof(IEnumerable<Person>), propertyType.ModelClrType);
        Assert.Equal(new[] { "Cid", "Ann" }, Assert.IsAssignableFrom<IEnumerable<Person>>(value).Select(x => x.Name));
    }

    [Fact]
    public void A_data_type_without_a_known_collection_or_a_value_converts_to_null()
    {
        // No collection at all, a known collection in an unknown section, and an unknown
        // collection in a known section. Each is expected to fall back to an object model type and
        // a null value.
        foreach (var configuration in new[] { "{}", """{ "collection": "blog,person" }""", """{ "collection": "crm,nothing" }""" })
        {
            var propertyType = PropertyType(configuration);
            Assert.Equal(typeof(object), propertyType.ModelClrType);
            Assert.Null(propertyType.ConvertInterToObject(null!, PropertyCacheLevel.Element, new[] { "1" }, false));
        }
        // An empty stored value gives no intermediate value.
        Assert.Null(PropertyType("""{ "collection": "crm,person" }""").ConvertSourceToInter(null!, "", false));
    }

    /// <summary>
    /// Umbraco's published content type factory, as far as a published property type asks it for
    /// its data type.
    /// </summary>
    private class PublishedDataTypes : IPublishedContentTypeFactory
    {
        private readonly PublishedDataType _dataType;

        public PublishedDataTypes(PublishedDataType dataType) => _dataType = dataType;

        /// <summary>
        /// The id is ignored: every id gets the one data type this test built.
        /// </summary>
        public PublishedDataType GetDataType(int id) => _dataType;

        public IPublishedContentType CreateContentType(IContentTypeComposition contentType) => throw new NotSupportedException();
        public IPublishedPropertyType CreatePropertyType(IPublishedContentType contentType, IPropertyType propertyType) => throw new NotSupportedException();
        public IPublishedPropertyType CreatePropertyType(IPublishedContentType contentType, string propertyTypeAlias, int dataTypeId, ContentVariation variations = ContentVariation.Nothing) => throw new NotSupportedException();
        public IPublishedPropertyType CreateCorePropertyType(IPublishedContentType contentType, string propertyTypeAlias, int dataTypeId, ContentVariation variations = ContentVariation.Nothing) => throw new NotSupportedException();
        public void NotifyDataTypeChanges(int[] ids) => throw new NotSupportedException();
    }
}
