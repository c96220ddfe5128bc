/*
 * Visibility context for an editor field; it adds nothing to the editor visibility context.
 */
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Editors
{
    public class KonstruktEditorFieldVisibilityContext : KonstruktEditorVisibilityContext {}
}
