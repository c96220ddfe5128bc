/*
 * Visibility context for list view fields; it adds no members to ContextBase.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.ListViews
{
    public class KonstruktListViewFieldVisibilityContext : ContextBase
    {
    }
}
