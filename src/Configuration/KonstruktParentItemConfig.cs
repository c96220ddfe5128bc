using Konstrukt.Collections;

namespace Konstrukt.Configuration
{
    /// <summary>
    /// Represents the configuration of an item that can be a parent
    /// </summary>
    public abstract class KonstruktParentItemConfig : KonstruktChildItemConfig
    {
        /// <summary>
        /// Gets the children
        /// </summary>
        public virtual KonstruktDictionary<string, KonstruktChildItemConfig> Children { get; internal set; }
        /// <summary>
        /// Gets the items
        /// </summary>
        public KonstruktDictionary<string, KonstruktChildItemConfig> Items { get; internal set; }
        /// <summary>
        /// Both dictionaries start empty. Every parent config can be enumerated without null
        /// checks.
        /// </summary>
        protected KonstruktParentItemConfig(string alias) : base(alias)
        {
            this.Children = new KonstruktDictionary<string, KonstruktChildItemConfig>();
            this.Items = new KonstruktDictionary<string, KonstruktChildItemConfig>();
        }
    }
}
