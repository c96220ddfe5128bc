/*
 * Read-only context for a single editor field, identical to the editor read-only context.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Editors
{
    public class KonstruktEditorFieldReadOnlyContext : KonstruktEditorReadOnlyContext {}
}
