using System.Collections.Generic;
using Konstrukt.Configuration.Filters;

namespace Konstrukt.Configuration.Builders.FilterOptions
{
    // <summary>
    // A type used to provide default options for Konstrukt filters
    // </summary>
    public class DefaultKonstruktFilterOptionsBuilder : IKonstruktFilterOptionsBuilder
    {
        // <summary>
        // Gets the filter config
        // </summary>
        protected KonstruktPropertyFilterConfig Config { get; }

        // <inheritdoc/>
        internal DefaultKonstruktFilterOptionsBuilder(KonstruktPropertyFilterConfig cfg)
        {
            // Options come straight from the filter's static config; nothing is computed.
            this.Config = cfg;
        }

        // <inheritdoc/>
        public IEnumerable<KonstruktFilterOption> GetOptions() => Config.Options;
    }
}
