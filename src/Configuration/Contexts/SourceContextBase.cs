/*
 * Adds a Source value to the base context; the non-generic form fixes its type to object.
 */
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Contexts
{
    public class SourceContextBase<T> : ContextBase
    {
        public T Source { get; set; }
    }

    public class SourceContextBase : SourceContextBase<object>
    {
    }
}
