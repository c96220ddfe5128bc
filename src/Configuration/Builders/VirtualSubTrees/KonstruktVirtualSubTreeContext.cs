using Konstrukt.Configuration.Contexts;

namespace Konstrukt.Configuration.Builders.VirtualSubTrees
{
    // <summary>
    // Type used to provide context about the container node for virtual sub-trees
    // </summary>
    public class KonstruktVirtualSubTreeFilterContext : SourceContextBase<KonstruktNodeContext>
    {
        // <inheritdoc />
        public KonstruktVirtualSubTreeFilterContext() : base() { }
    }


    // <summary>
    // Type used provide additional context about the node container to filters and lists
    // </summary>
    public class KonstruktNodeContext
    {
        /// <summary>
        /// The unique id of the tree node
        /// </summary>
        public string Id { get; internal set; }

        /// <summary>
        /// The alias of the tree
        /// </summary>
        public string TreeAlias { get; internal set; }

        /// <summary>
        /// The alias of the section
        /// </summary>
        public string SectionAlias { get; internal set; }

        /// <summary>
        /// The query string of the backoffice navigation
        /// </summary>
        public Microsoft.AspNetCore.Http.FormCollection QueryString { get; internal set; }
    }
}
