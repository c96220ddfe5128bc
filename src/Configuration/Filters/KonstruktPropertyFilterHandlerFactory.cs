/*
 * Chooses the filter handler for a property filter config from its options builder, mode and
 * property type. The first matching rule wins, and the text handler is the fallback.
 */
using System;
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.FilterOptions;
using Konstrukt.Configuration.Filters.Handlers;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.PropertyEditors;
using Umbraco.Cms.Core.Serialization;

namespace Konstrukt.Configuration.Filters
{
    public class KonstruktPropertyFilterHandlerFactory
    {
        private readonly IServiceProvider _services;

        public KonstruktPropertyFilterHandlerFactory(IServiceProvider services)  
        {
            _services = services;
        }

        public KonstruktPropertyFilterHandler GetHandler(KonstruktPropertyFilterConfig config)  
        {
            var optionsBuilderType = config.OptionsBuilder.ResolveType();
            // Option handlers are used when the default builder has explicit options, when any
            // other builder type is configured, or when the property is an enum. An enum qualifies
            // even with no options, since the option base then lists the enum values.
            if ((optionsBuilderType == typeof(DefaultKonstruktFilterOptionsBuilder) && config.Options.Count > 0)
                || (optionsBuilderType != typeof(DefaultKonstruktFilterOptionsBuilder) || config.Property.Type.IsEnum))
            {
                // Any mode other than SingleChoice gives checkboxes, which allow several choices.
                if (config.Mode != KonstruktFilterMode.SingleChoice)
                {
                    return new KonstruktCheckboxPropertyFilterHandler(config, _services);
                }
                return new KonstruktSelectPropertyFilterHandler(config, _services);
            }
            else if (config.Property.Type == typeof(int) || config.Property.Type == typeof(long) || config.Property.Type == typeof(int?) || config.Property.Type == typeof(long?))
            {
                return new KonstruktNumberRangePropertyFilterHandler(config, _services);
            }
            else if (config.Property.Type == typeof(DateTime) || config.Property.Type == typeof(DateTimeOffset) || config.Property.Type == typeof(DateTime?) || config.Property.Type == typeof(DateTimeOffset?))
            {
                return new KonstruktDateRangePropertyFilterHandler(config, _services);
            }
            else if (config.Property.Type == typeof(bool) || config.Property.Type == typeof(bool?))
            {
                return new KonstruktBooleanPropertyFilterHandler(config, _services);
            }

            return new KonstruktTextPropertyFilterHandler(config, _services);
        }

    }
}
