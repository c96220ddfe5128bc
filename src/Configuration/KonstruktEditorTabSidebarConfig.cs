using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.Editors;
using Konstrukt.Mapping;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for a sidebar in a <see cref="KonstruktEditorTabConfig">collection editor tab</see>
    /// </summary>
    public class KonstruktEditorTabSidebarConfig : IFieldsetsConfig
    {
        /// <summary>
        /// Gets the fieldsets to display on the sidebar
        /// </summary>
        public KonstruktCollection<KonstruktEditorFieldsetConfig> Fieldsets { get; internal set; }
        /// <summary>
        /// Fieldsets start empty, so a sidebar with nothing in it is valid.
        /// </summary>
        internal KonstruktEditorTabSidebarConfig()
        {
            this.Fieldsets = new KonstruktCollection<KonstruktEditorFieldsetConfig>();
        }
    }
}
