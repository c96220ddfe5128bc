/*
 * Context for editor visibility checks: the Source object plus the current editor mode.
 */
using Konstrukt.Configuration.Contexts;
using Umbraco.Cms.Core.Models.Membership;

namespace Konstrukt.Configuration.Editors
{
    public class KonstruktEditorVisibilityContext : SourceContextBase
    {
        public KonstruktEditorMode EditorMode { get; set; }
    }
}
