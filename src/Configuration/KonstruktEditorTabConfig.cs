using Konstrukt.Collections;
using Konstrukt.Configuration.Builders.Editors;
using Konstrukt.Mapping;
using System;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for a tab in a <see cref="KonstruktEditorConfig">collection editor</see>
    /// </summary>
    public class KonstruktEditorTabConfig : IFieldsetsConfig
    {
        /// <summary>
        /// Gets the name of the tab
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the fieldsets to display on the collection editor
        /// </summary>
        public KonstruktCollection<KonstruktEditorFieldsetConfig> Fieldsets { get; internal set; }
        /// <summary>
        /// Gets the sidebar settings of the tab
        /// </summary>
        public KonstruktEditorTabSidebarConfig Sidebar { get; internal set; }
        /// <summary>
        /// Gets the visibility expression
        /// </summary>
        public Predicate<Editors.KonstruktEditorTabVisibilityContext> VisibilityExpression { get; internal set; }
        /// <summary>
        /// Sidebar stays null unless a builder creates one. Callers must handle a tab with no
        /// sidebar.
        /// </summary>
        internal KonstruktEditorTabConfig(string name)
        {
            this.Name = name;
            this.Fieldsets = new KonstruktCollection<KonstruktEditorFieldsetConfig>();
            // By default the tab is always visible.
            this.VisibilityExpression = c => true;
        }
    }
}
