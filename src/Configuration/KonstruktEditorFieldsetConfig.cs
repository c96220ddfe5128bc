using Konstrukt.Collections;
using Konstrukt.Mapping;
using System;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for a fieldset inside an editor tab
    /// </summary>
    public class KonstruktEditorFieldsetConfig
    {
        /// <summary>
        /// Gets the the name of the fieldset
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Gets the fields to display on the collection editor fieldset
        /// </summary>
        public KonstruktCollection<KonstruktEditorFieldConfig> Fields { get; internal set; }
        /// <summary>
        /// Gets the visibility expression
        /// </summary>
        public Predicate<Editors.KonstruktEditorFieldsetVisibilityContext> VisibilityExpression { get; internal set; }
        /// <summary>
        /// Fields start empty and the fieldset is always visible until a builder changes that.
        /// </summary>
        internal KonstruktEditorFieldsetConfig(string name)
        {
            this.Name = name;
            this.Fields = new KonstruktCollection<KonstruktEditorFieldConfig>();
            this.VisibilityExpression = c => true;
        }
    }
}
