/*
 * Visibility context for collections, carrying only the user groups and service provider.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Collections
{
    public class KonstruktCollectionVisibilityContext : ContextBase
    {
    }
}
