/*
 * Option filter shown as a single-choice select list. The factory picks it when the mode is
 * SingleChoice, and the option handling comes from the base class.
 */
using System;
using Konstrukt.Configuration.Filters;

namespace Konstrukt.Configuration.Filters.Handlers
{
    internal class KonstruktSelectPropertyFilterHandler : KonstruktOptionPropertyFilterHandlerBase
    {
        public KonstruktSelectPropertyFilterHandler(KonstruktPropertyFilterConfig config, IServiceProvider services) : base(config, services) { }

        public override string GetView()
        {
            return string.Format(ViewTemplate, "select");
        }
    }
}
