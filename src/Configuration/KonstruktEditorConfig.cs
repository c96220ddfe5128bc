using Konstrukt.Collections;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration for a Konstrukt collection editor
    /// </summary>
    public class KonstruktEditorConfig
    {
        /// <summary>
        /// Gets the tabs of the Konstrukt editor
        /// </summary>
        public KonstruktCollection<KonstruktEditorTabConfig> Tabs { get; internal set; }
        /// <summary>
        /// Tabs starts empty. An editor with no tabs is representable.
        /// </summary>
        internal KonstruktEditorConfig()
        {
            this.Tabs = new KonstruktCollection<KonstruktEditorTabConfig>();
        }
    }
}
