/*
 * Option filter that renders as checkboxes. KonstruktOptionPropertyFilterHandlerBase supplies the
 * options and the OR-combined filter expression, and the factory picks this handler for any mode
 * other than SingleChoice.
 */
using System;
using System.Linq.Expressions;
using Konstrukt.Collections;
using Konstrukt.Configuration.Filters;
using Umbraco.Cms.Core.Models;
using Umbraco.Cms.Core.Serialization;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal class KonstruktCheckboxPropertyFilterHandler : KonstruktOptionPropertyFilterHandlerBase
    {
        public KonstruktCheckboxPropertyFilterHandler(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services) { }

        public override string GetView()
        {
            return string.Format(ViewTemplate, "checkbox");
        }
    }
}
