/*
 * Permission context for collections; it adds nothing to the user groups and service provider.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Collections
{
    public class KonstruktCollectionPermissionContext : ContextBase
    {
    }
}
