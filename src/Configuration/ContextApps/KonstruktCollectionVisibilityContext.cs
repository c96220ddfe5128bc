/*
 * Context-app visibility context; through SourceContextBase it also carries a Source object.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.ContextApps
{
    public class KonstruktCollectionVisibilityContext : SourceContextBase
    {
    }
}
