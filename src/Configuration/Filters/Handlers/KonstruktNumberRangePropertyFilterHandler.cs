/*
 * Range filter for numbers, chosen by the factory for int and long properties and their nullable
 * forms. It only names the numberrange view and leaves the bound comparisons to
 * KonstruktRangePropertyFilterHandlerBase.
 */
using System;
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Filters;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Serialization;
using Umbraco.Extensions;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal class KonstruktNumberRangePropertyFilterHandler : KonstruktRangePropertyFilterHandlerBase
    {
        public KonstruktNumberRangePropertyFilterHandler(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services) { }

        public override string GetView()
        {
            return string.Format(ViewTemplate, "numberrange");
        }

    }
}
