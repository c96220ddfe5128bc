/*
 * Contract for anything that supplies the option list for a filter.
 */
using Konstrukt.Configuration.Filters;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Konstrukt.Configuration.Builders.FilterOptions
{
    public interface IKonstruktFilterOptionsBuilder
    {
        IEnumerable<KonstruktFilterOption> GetOptions();
    }
}
