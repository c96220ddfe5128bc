/*
 * Base of all property filter handlers: each one holds the filter config and service provider,
 * names its view, and turns submitted values into a lambda over the entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.FilterOptions;

namespace Konstrukt.Configuration.Filters
{
    public abstract class KonstruktPropertyFilterHandler
    {
        /// <summary>
        /// Subclasses fill {0} with a view name; for example, "text" gives
        /// /App_Plugins/Konstrukt/backoffice/filters/text.html.
        /// </summary>
        protected const string ViewTemplate = "/App_Plugins/Konstrukt/backoffice/filters/{0}.html";

        protected readonly KonstruktCollection<KonstruktFilterOption> _options;
        protected readonly IServiceProvider _services;

        public KonstruktPropertyFilterConfig Config { get; }

        protected KonstruktPropertyFilterHandler(KonstruktPropertyFilterConfig config, IServiceProvider services)  
        {
            Config = config;
            _services = services;
        }

        public abstract LambdaExpression GenerateFilterExpression(ParameterExpression parameter, object[] values);

        public virtual IReadOnlyCollection<KonstruktFilterOption> GetOptions() 
        {
            // Resolves the options builder from the services on every call and copies its options
            // into a list.
            return Config.OptionsBuilder.Resolve(_services).GetOptions().ToList();
        }

        public abstract string GetView();
    }
}
