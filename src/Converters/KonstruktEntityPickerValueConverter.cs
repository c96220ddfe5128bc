/*
 * Converts stored values of the "Konstrukt.EntityPicker" property editor into typed entity lists.
 * The stored string is split into ids, and the property's data type configuration names a section
 * and a collection. The entities are then fetched through KonstruktEntityService inside a scoped
 * execution context and returned as an IEnumerable of the collection's entity type. Configuration
 * errors are thrown by TryGetCollectionConfig; both public conversion paths catch and log them,
 * then return a fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Konstrukt.Configuration;
using Konstrukt.PropertyEditors;
using Konstrukt.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Umbraco.Cms.Core.Models.PublishedContent;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Extensions;

namespace Konstrukt.Converters
{
    public class KonstruktEntityPickerValueConverter : PropertyValueConverterBase
    {
        private readonly KonstruktConfig _config;
        private ScopedExecutionContext _scopedContext;
        private ILogger<KonstruktEntityPickerValueConverter> _logger;

        public KonstruktEntityPickerValueConverter(KonstruktConfig config,
            ScopedExecutionContext scopedContext,
            ILogger<KonstruktEntityPickerValueConverter> logger)
        {
            _config = config;
            _scopedContext = scopedContext;
            _logger = logger;
        }

        public override bool IsConverter(IPublishedPropertyType propertyType)
            => propertyType.EditorAlias.InvariantEquals("Konstrukt.EntityPicker");

        /// <summary>
        /// Snapshot caching keeps the converted list for the life of the content snapshot, so the
        /// entity lookup does not run on every property read.
        /// </summary>
        public override PropertyCacheLevel GetPropertyCacheLevel(IPublishedPropertyType propertyType)
            => PropertyCacheLevel.Snapshot;

        public override Type GetPropertyValueType(IPublishedPropertyType propertyType)
        {
            // TryGetCollectionConfig throws instead of returning false, so a misconfigured data
            // type is logged here and falls back to the base type.
            try
            {
                if (TryGetCollectionConfig(propertyType, out KonstruktCollectionConfig collectionConfig))
                {
                    // For an entity type such as Person, this reports IEnumerable<Person>,
                    // matching what ConvertIntermediateToObject returns.
                    return typeof(IEnumerable<>).MakeGenericType(collectionConfig.EntityType);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error getting the property value type");
            }
            return base.GetPropertyValueType(propertyType);
        }

        public override object ConvertSourceToIntermediate(IPublishedElement owner,
            IPublishedPropertyType propertyType,
            object source,
            bool preview)
        {
            // Blank or null sources become null, and "1,2,,3" becomes ["1","2","3"] because empty
            // entries are dropped; ids are not trimmed, so "1, 2" yields " 2".
            return string.IsNullOrWhiteSpace(source?.ToString())
                ? null
                : source.ToString().Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
        }

        public override object ConvertIntermediateToObject(IPublishedElement owner,
            IPublishedPropertyType propertyType,
            PropertyCacheLevel referenceCacheLevel,
            object inter,
            bool preview)
        {
            try
            {
                // Anything other than a non-empty string array, including the null from a blank
                // source, converts to null.
                if (!(inter is string[] ids) || ids.Length == 0)
                {
                    return null;
                }

                if (TryGetCollectionConfig(propertyType, out KonstruktCollectionConfig collectionConfig))
                {
                    // Resolve the entity service within its own scope
                    return _scopedContext.Execute(services =>
                    {
                        // The service comes from the provider handed in by the scoped context, not
                        // from the constructor.
                        var service = services.GetRequiredService<KonstruktEntityService>();
                        // ToList runs the lookup inside the delegate, before Execute returns.
                        var entities = service.GetEntitiesByIds(collectionConfig, ids).ToList();

                        // Enumerable.Cast<T> is built by reflection because the entity type is
                        // only known at runtime; it turns the object list into
                        // IEnumerable<EntityType>.
                        var cast = typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(collectionConfig.EntityType);
                        return cast.Invoke(null, new[] { entities }) as IEnumerable;
                    });
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error converting value");
            }
            // Errors are logged and the property value becomes null.
            return null;
        }

        /// <summary>
        /// Never returns false: it either sets the collection config and returns true, or throws
        /// ApplicationException. The "collection" setting must read "sectionAlias,collectionAlias";
        /// for example, "shop,products" picks collection "products" in section "shop", and any
        /// parts after the second are ignored.
        /// </summary>
        private bool TryGetCollectionConfig(IPublishedPropertyType propertyType, out KonstruktCollectionConfig collectionConfig)
        {
            var fieldConfig = propertyType.DataType.ConfigurationAs<KonstruktEntityPickerConfiguration>();
            if (fieldConfig == null || string.IsNullOrWhiteSpace(fieldConfig.Collection))
            {
                throw new ApplicationException($"Konstrukt DataType {propertyType.DataType.Id} has no 'collection' pre value.");
            }

            var configParts = fieldConfig.Collection.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (configParts.Length < 2)
            {
                throw new ApplicationException($"Konstrukt DataType {propertyType.DataType.Id} has an invalid 'collection' pre value.");
            }

            // A null lookup for an unknown alias is reported with that alias in the message.
            var sectionConfig = _config.Sections[configParts[0]];
            if (sectionConfig == null)
            {
                throw new ApplicationException($"Konstrukt DataType {propertyType.DataType.Id} has an invalid 'collection' pre value. No section found with the alias {configParts[0]}");
            }

            collectionConfig = sectionConfig.Collections[configParts[1]];
            if (collectionConfig == null)
            {
                throw new ApplicationException($"Konstrukt DataType {propertyType.DataType.Id} has an invalid 'collection' pre value. No collection found with the alias {configParts[1]}");
            }

            return true;
        }
    }
}
