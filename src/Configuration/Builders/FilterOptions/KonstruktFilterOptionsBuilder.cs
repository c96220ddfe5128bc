using System.Collections.Generic;
using Konstrukt.Configuration.Filters;
using Konstrukt.Extensions;

namespace Konstrukt.Configuration.Builders.FilterOptions
{
    // <summary>
    // A type used to provide custom options for Konstrukt filters
    // </summary>
    public abstract class KonstruktFilterOptionsBuilder<TValueType> : IKonstruktFilterOptionsBuilder
    {
        // <inheritdoc/>
        public abstract IEnumerable<KonstruktFilterOption<TValueType>> GetOptions();

        /// <summary>
        /// The explicit interface method exposes the typed options through the untyped interface,
        /// which assumes the typed option derives from the untyped one.
        /// </summary>
        IEnumerable<KonstruktFilterOption> IKonstruktFilterOptionsBuilder.GetOptions() => this.GetOptions();
    }
}
