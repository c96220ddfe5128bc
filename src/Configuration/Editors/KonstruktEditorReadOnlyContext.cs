/*
 * Context for read-only checks in the editor: the Source object plus the current editor mode.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Editors
{
    public class KonstruktEditorReadOnlyContext : SourceContextBase
    {
        public KonstruktEditorMode EditorMode { get; set; }
    }
}
