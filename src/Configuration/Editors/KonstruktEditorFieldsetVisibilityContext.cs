/*
 * Visibility context for an editor fieldset; it adds no members of its own.
 */
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Editors
{
    public class KonstruktEditorFieldsetVisibilityContext : KonstruktEditorVisibilityContext {}
}
