/*
 * Visibility context for an editor tab, inheriting Source and EditorMode unchanged.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Editors
{
    public class KonstruktEditorTabVisibilityContext : KonstruktEditorVisibilityContext {}
}
