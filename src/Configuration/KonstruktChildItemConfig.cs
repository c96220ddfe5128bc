/*
 * Gives tree nodes a parent, an ordinal and a comma-separated path built from the parent's path
 * plus the node's own alias.
 */
namespace Konstrukt.Configuration
{
    /// <summary>
    /// Defines a node in a tree
    /// </summary>
    public abstract class KonstruktChildItemConfig : KonstruktItemConfig
    {
        public KonstruktParentItemConfig Parent { get; internal set; }

        public virtual string Path
        {
            get
            {
                // Nodes marked IExcludeFromPath reuse the parent's path; otherwise parent path "a"
                // and alias "b" give "a,b". Parent must be set before Path is read.
                if (this is IExcludeFromPath) return Parent.Path;
                return $"{Parent.Path},{Alias}";
            }
        }

        public int Ordinal { get; internal set; }

        protected KonstruktChildItemConfig(string alias) : base(alias)
        {
            Alias = alias;
        }
    }
}
